using UnityEngine;

/// <summary>
/// Main possible States
/// </summary>
enum eStates
{
    eWait,
    eJumping,
    eInFace,
    eDying,
    eDead,
    eFloor,
}
