/*
 * A runtime set of CardUI items that can be created as an asset and adds nothing to its base.
 */
using UnityEngine;

[CreateAssetMenu]
public class CardsQueued : RuntimeSet<CardUI> {

}
