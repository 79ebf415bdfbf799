namespace ObneZa.AI
{
//-----------------------------------------------------------------------------
/// <summary>
/// Raised by AIProfileSelector when the active profile role has changed.
/// </summary>
public delegate void ActiveProfileChangedDelegate();
//-----------------------------------------------------------------------------
}
