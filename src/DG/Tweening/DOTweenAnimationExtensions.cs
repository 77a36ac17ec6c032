/*
 * Adds a Type extension that is true when a type equals a given base type or derives from it.
 */
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        #region Reflection Utils

        public static bool IsSameOrSubclassOf( this System.Type t, System.Type tBase ) { return t.IsSubclassOf( tBase ) || t == tBase; }

        #endregion
    }
}
