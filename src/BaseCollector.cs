/*
 * Specializes the generic trigger collector so it gathers only BaseItem components.
 */
using UnityEngine;

public class BaseCollector : CollectArea<BaseItem>
{
    
}
