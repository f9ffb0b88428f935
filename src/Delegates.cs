using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Solitaire
{
    /// <summary>
    /// Типы делегатов
    /// </summary>
    public enum DelegatesTypes
    {
        /// <summary>
        /// These names cover the value types listed below. The members only label a type and carry
        /// no behaviour.
        /// </summary>
        Void,
        Bool,
        Int,
        String,
        Float,
        Double,
        Object
    }

    public delegate void VoidDelegate();

    public delegate void BoolDelegate();

    public delegate void IntDelegate();

    public delegate void StringDelegate();

    public delegate void FloatDelegate();

    public delegate void DoubleDelegate();

    public delegate void ObjectDelegate();
}
