/*
 * Overrides every lifecycle hook with an empty body, keeping only the base widget indexing.
 */
using UnityEngine;

public class UINoneSelectPartsControllBase : UIControllBase {
	override protected void awakeControll(){
	}

	override protected void startControll() {
	}

	override protected void updateControll() {
	}

	override protected void destroyControll() {
	}
}
