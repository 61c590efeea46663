/*
 * Screen controller that only runs its base class's awake setup.
 */
using UnityEngine;

public class ShopLaw : UIControllBase {
	protected override void awakeControll() {
		base.awakeControll();
	}
}
