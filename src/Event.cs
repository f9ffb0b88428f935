/*
 * Concrete serializable subclass of UnityEvent<object>, so fields of this type appear in the
 * Inspector; listeners get one untyped argument.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    [System.Serializable]
    public class Event : UnityEvent<object>
    {

    }
}
