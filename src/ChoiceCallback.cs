/// <summary>
/// Carries the index of the button pressed on a choices screen.
/// </summary>
public class ChoiceCallback : FinishedCallback
{
    public int choiceIndex;
}
