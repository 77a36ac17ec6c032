/*
 * XML-serializable mini-game record whose per-level scores serialize as a levelsPuntuations list
 * of GamePuntuationVO elements.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

[System.Serializable]
[XmlRoot("minigame")]
public class MiniGameVO {
    public int id;
    public string name;
    public string key;
    public string description;
    public GamePuntuationVO puntuationVO;

    [XmlArray("levelsPuntuations")]
    [XmlArrayItem("GamePuntuationVO")]
	public List<GamePuntuationVO> levelsPuntuations ;
	
	public MiniGameVO(){}
}
