/*
 * Empty class with only a constructor that does nothing.
 */
using UnityEngine;

public class GeneralSharingiOSBridge {
    public GeneralSharingiOSBridge() {

    }

}
