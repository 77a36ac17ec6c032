/*
 * Holds only inspector references to car templates and two content transforms.
 */
using UnityEngine;
using DG.Tweening;
using CoreLibrary;

public class GameParejasController : MonoBehaviour {
	public Transform[] carsTransformsTemplates;
	public Transform contentCarsTransform;
	public Transform contentLauncherZonesTransform;

}
