/*
 * Declares an empty PanelBase subclass with no members of its own.
 */
using UnityEngine;

public class FruitIcon:PanelBase
{
	
}
