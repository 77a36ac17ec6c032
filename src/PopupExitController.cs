/*
 * Declares accept and close callback events for an exit confirmation popup.
 */
using System;
using UnityEngine;

public class PopupExitController : MonoBehaviour
{
	public delegate void EventHandler ();

	public event EventHandler callbackOnAccept;
	public event EventHandler callbackOnClose;
}
