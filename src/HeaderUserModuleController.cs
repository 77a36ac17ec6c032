/*
 * Shows the user's coins and level from UserProxy in two labels; addCoins displays stored coins
 * plus an amount but leaves the stored count unchanged.
 */
using UnityEngine;

public class HeaderUserModuleController : MonoBehaviour
{
	public UILabel labelLevel;
	public UILabel labelCoins;

	// Use this for initialization
	void Start ()
	{
		updateVars();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void updateVars(){
		labelCoins.text = UserProxy.GetInstance().userVO.coins + "x";
		labelLevel.text = "LEVEL " + (UserProxy.GetInstance().userVO.level).ToString("00");
	}

	public void addCoins(int coins){
		labelCoins.text = UserProxy.GetInstance().userVO.coins + coins + "x";
	}


}
