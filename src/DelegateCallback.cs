using System;

/// <summary>
/// Carries the action that the receiver runs to go on.
/// </summary>
public class DelegateCallback : FinishedCallback
{
    public Action action;
}
