/*
 * Empty marker attribute; any effect comes from code that checks for it.
 */
using UnityEngine;

public class HideInNormalInspectorAttribute : PropertyAttribute{}
