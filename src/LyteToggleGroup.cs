/*
 * selectItem hides every other toggle in lis and then flips the pressed one, so at most one listed
 * toggle is shown, and pressing the shown one closes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LyteToggleGroup : MonoBehaviour {
	public List<LyteToggle> lis;
	// Use this for initialization
	void Start () {
		
	}

	public void selectItem(LyteToggle lt){
		foreach (LyteToggle l in this.lis) {
			if (l == lt) {
				
			}else{
				l.hide ();
			}
		}
		if (lt.isSelected) {
			lt.hide ();
		}else{
			lt.show ();
		}
	}

	public void unselectAll () {
		foreach (LyteToggle l in this.lis) { 
			l.hide ();
		}
	}
}
