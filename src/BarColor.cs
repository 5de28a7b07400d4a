/*
 * Kinds of bar: Reseting, Life, Money and Boost, numbered zero to three.
 */
using UnityEngine;

public enum BarColor { Reseting, Life, Money ,Boost }
