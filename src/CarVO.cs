/*
 * Plain shop-car record with a price, serializable by Unity and by XmlSerializer under a "car"
 * root.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[System.Serializable]
[XmlRoot("car")]
public class CarVO {
    public int id;
    public string name;
    public string description;
    public bool isCompleted;
    public string constantName;
    public int price;

	public CarVO(){}
}
