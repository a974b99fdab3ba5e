/*
 * Declares UipBlock, a UIBoxBase subclass that adds no members.
 */
using UnityEngine;

public class UipBlock : UIBoxBase
{
}
