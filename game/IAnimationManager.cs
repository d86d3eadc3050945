using UnityEngine;

/// <summary>
/// Specific logics to manage animation.
/// </summary>
interface IAnimationManager
{
    /// <summary>
    /// Play animation from its current state.
    /// </summary>
    /// <param name="state">state of the animation to play.</param>
    void PlayAnimationFromState(string state);
}
