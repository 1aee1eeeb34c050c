/*
 * Declares a parameterless callback delegate and the set of action icon kinds.
 */
using UnityEngine;
public delegate void ActionCallback();
public enum ActionIconType
{
	Cancel,
	Cleaning,
	Collect,
	Collection,
	Cook,
    Craft,
	Demolish,
	Eat,
	Farm,
	Info,
	Inventory,
	Okay,
	Recruit,
    LevelUp,
    Reinstall,
    Shop,
    InApp,
}
