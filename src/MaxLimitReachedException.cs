/*
 * Exception type that adds no members beyond those of Exception.
 */
using UnityEngine;
using System;

public class MaxLimitReachedException : Exception {
}
