/*
 * Declares a component with no members of its own, so all behaviour comes from MonoSingleton.
 */
using QuadaTix.Framework;
using UnityEngine;

public class CoroutineManager : MonoSingleton<CoroutineManager> {
}
