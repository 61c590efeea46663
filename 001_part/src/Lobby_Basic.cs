using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Shared base for lobby screens; T is the concrete screen type itself.
/// </summary>
public abstract class Lobby_Basic<T> : LocationDefault<T> where T: class
{
}
