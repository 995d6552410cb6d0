/*
 * Empty abstract base for bodies such as BasicPlanet; it adds no members of its own.
 */
using UnityEngine;

public abstract class GravitationalBody : MonoBehaviour
{
}
