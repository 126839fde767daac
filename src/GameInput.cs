/*
 * Lazily creates a single MobileGameInput on first access, with tilt control enabled, and returns
 * that same object afterwards.
 */
using UnityEngine;

public static class GameInput
{
    private static IGameInput _input = null;
    public static IGameInput Instance
    {
        get
        {
            if (_input == null)
            {
                _input = new MobileGameInput();
                _input.supportsTiltControl = true;
            }
            return _input;
        }
    }
}
