using UnityEngine;

/// <summary>
/// Detail panel of an evolution material card; its back button calls the method the screen set with
/// SetBackButtonMethod.
/// </summary>
public class EvolutionCardDetail : CardDetailBase
{
}
