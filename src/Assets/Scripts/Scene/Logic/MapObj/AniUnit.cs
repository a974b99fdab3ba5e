/*
 * Adds no members, so it behaves exactly as AniBase under its own component type.
 */
using UnityEngine;

public class AniUnit : AniBase {

}
