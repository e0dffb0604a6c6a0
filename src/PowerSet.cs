/*
 * A runtime set of PowerWidget items that can be created as an asset and adds nothing to its base.
 */
using UnityEngine;

[CreateAssetMenu]
public class PowerSet : RuntimeSet<PowerWidget> {

}
