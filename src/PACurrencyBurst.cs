/*
 * Plays a coin drop sound each time a particle is created, then lets the base class create it.
 */
using UnityEngine;

public class PACurrencyBurst : CurrencyBurst
{
    protected override CurrencyItem NewParticle(Sprite sprite)
    {
        Grid.soundManager.PlaySingleAtPoint("cp_coin_drop1", Vector3.one);

        return base.NewParticle(sprite);
    }
}
