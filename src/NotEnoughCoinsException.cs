using UnityEngine;
using System;

/// <summary>
/// Marker exception with no extra data, thrown when a stake is larger than the balance.
/// </summary>
public class NotEnoughCoinsException : Exception {
}
