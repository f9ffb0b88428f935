using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Solitaire
{
    /// <summary>
    /// Типы делегатов
    /// The members only name a value type and carry no behaviour.
    /// </summary>
    public enum DelegatesTypes
    {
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
