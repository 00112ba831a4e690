/*
 * A ScriptableObject asset holding one public float, creatable from the editor's asset menu.
 */
using UnityEngine;

/// <summary>
/// Use scriptable object like this to control game variables from outside of the game
/// The scriptable object can be inspected / used inside of edit mode and can be disconnected from variables
/// at anytime
/// </summary>
[CreateAssetMenu]
public class FloatVariable : ScriptableObject
{
    public float Value;

}
