using System.Collections.Generic;

/// <summary>
/// The cards dropped to come back under the hand limit; empty when nothing more is dropped.
/// </summary>
public class CardsDiscared : FinishedCallback
{
    public List<ACard> cards = new List<ACard>();
}
