/*
 * Declares the three item kinds used as item types.
 */
using UnityEngine;

/// <summary>
/// Values follow declaration order from zero: part1 is 0, part3 is 2.
/// </summary>
public enum ItemType { part1, part2, part3 }
