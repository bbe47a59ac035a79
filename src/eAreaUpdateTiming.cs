/// <summary>
/// When an area updates; the implicit values are onStart 1, onUpdate 2 and onFixedUpdate 3.
/// </summary>
public enum eAreaUpdateTiming
{
    onAwake = 0,
    onStart,
    onUpdate,
    onFixedUpdate
}
