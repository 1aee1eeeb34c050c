/*
 * Lists the kinds of natural objects: rock, tree, bush, weed and leaves.
 */
using UnityEngine;

public enum NatureObjectType
{
	Rock,Tree,BerryBush,Weed,Leaves
}
