/*
 * Abstract BaseItem subtype that adds no members of its own.
 */
using UnityEngine;

public abstract class Collecteable : BaseItem
{
}
