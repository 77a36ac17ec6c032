/*
 * Plain record for one achievement, serializable by Unity and by XmlSerializer under an "arch"
 * root.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[System.Serializable]
[XmlRoot("arch")]
public class ArchievementVO {
    public int id;
    public string name;
    public string description;
    public bool isCompleted;
    public string constantName;

	public ArchievementVO(){}
}
