/*
 * An empty panel class that adds nothing to UIBoxBase.
 */
using UnityEngine;

public class RCCloudPanel : UIBoxBase {
}
