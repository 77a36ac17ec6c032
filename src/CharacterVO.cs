/*
 * Serializable character state that CharacterProxy saves as XML. The activity flags are XmlIgnore
 * and reset to false on each load, while the timestamp and five percentages persist, starting from
 * CommonConstants values.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[System.Serializable]
[XmlRoot("characterVO")]
public class CharacterVO {

	[XmlIgnore]
	public bool isSleeping;

	[XmlIgnore]
	public bool isPlaying;

	[XmlIgnore]
	public bool isDancing;

	[XmlIgnore]
	public bool isSitDown;

	[XmlIgnore]
	public bool isEating;

	[XmlIgnore]
	public bool isShowing;

	[XmlIgnore]
	public bool isLaught;

	public DateTime dateUpdate = DateTime.MinValue;

	public float musicPercentage = CommonConstants.START_PERCENTAGE_MUSIC;
	public float happyPercentage = CommonConstants.START_PERCENTAGE_HAPPY;
	public float showerPercentage = CommonConstants.START_PERCENTAGE_SHOWER;
	public float hungryPercentage = CommonConstants.START_PERCENTAGE_HUNGRY;
	public float sleepPercentage = CommonConstants.START_PERCENTAGE_SLEEP;

	public CharacterVO(){}
}
