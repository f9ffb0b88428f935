/*
 * Serializable named trigger that holds seven parameterless delegates and fires one of them on
 * Invoke. Initialize hooks a no-op handler into every delegate, and it must run before any Invoke,
 * because calling a delegate that has no handlers throws a NullReferenceException. Handlers are
 * attached or detached either by their runtime delegate type or by an explicit DelegatesTypes
 * value. Invoke picks the delegate from the serialized delegateEventType or from its argument.
 * IsTriggered and IsRepeatable together gate firing: a non-repeatable event fires once and then
 * does nothing until IsTriggered is cleared.
 */
using System;
using UnityEngine;

namespace Solitaire
{  
    [Serializable]
    public class GameplayEvent
    {
        //Общие параметры
        [SerializeField] private string name;
        /// <summary>
        /// Chooses which delegate the parameterless Invoke fires; the Invoke(DelegatesTypes)
        /// overload ignores it.
        /// </summary>
        [Space, SerializeField] private DelegatesTypes delegateEventType;
        /// <summary>
        /// Both Invoke overloads set this on every call that gets through the gate. While
        /// isRepeatable is false, a true value blocks further firing, including a true value set in
        /// the inspector.
        /// </summary>
        [Space, SerializeField] private bool isTriggered;
        /// <summary>
        /// When true, Invoke fires on every call whatever isTriggered holds.
        /// </summary>
        [Space, SerializeField] private bool isRepeatable;
        //Основное событие
        [Space, HideInInspector] private VoidDelegate voidEvent;
        [HideInInspector] private BoolDelegate boolEvent;
        [HideInInspector] private IntDelegate intEvent;
        [HideInInspector] private StringDelegate stringEvent;
        [HideInInspector] private FloatDelegate floatEvent;
        [HideInInspector] private DoubleDelegate doubleEvent;
        [HideInInspector] private ObjectDelegate objectEvent;
        
        //Геттеры и Сеттеры
        public string Name { get { return name; } set { name = value; } }
        /// <summary>
        /// Private, so the fired delegate can be chosen only through the serialized field or the
        /// Invoke(DelegatesTypes) overload.
        /// </summary>
        private DelegatesTypes DelegateEventType { get { return delegateEventType; } set { delegateEventType = value; } }
        public bool IsTriggered { get { return isTriggered; } set { isTriggered = value; } }
        public bool IsRepeatable { get { return isRepeatable; } set { isRepeatable = value; } }
        public VoidDelegate VoidEvent { get { return voidEvent; } set { voidEvent = value; } }
        public BoolDelegate BoolEvent { get { return boolEvent; } set { boolEvent = value; } }
        public IntDelegate IntEvent { get { return intEvent; } set { intEvent = value; } }
        public StringDelegate StringEvent { get { return stringEvent; } set { stringEvent = value; } }
        public FloatDelegate FloatEvent { get { return floatEvent; } set { floatEvent = value; } }
        public DoubleDelegate DoubleEvent { get { return doubleEvent; } set { doubleEvent = value; } }
        public ObjectDelegate ObjectEvent { get { return objectEvent; } set { objectEvent = value; } }

        //Методы
        public void Initialize()
        {
            //Инициализация событий
            VoidEvent += EmptyHandler;
            // The empty handler makes every delegate non-null, so Invoke never calls a null
            // delegate. Calling Initialize twice adds the no-op twice, which only makes it run
            // twice.
            BoolEvent += EmptyHandler;
            IntEvent += EmptyHandler;
            StringEvent += EmptyHandler;
            FloatEvent += EmptyHandler;
            DoubleEvent += EmptyHandler;
            ObjectEvent += EmptyHandler;
        }

        /// <summary>
        /// The gate reduces to !IsTriggered || IsRepeatable. Example: a non-repeatable event fires
        /// on the first call and sets IsTriggered, so a second call skips the switch; a repeatable
        /// event fires on every call.
        /// </summary>
        public void Invoke()
        {
            //Если событие еще не произошло или событие может повторяться
            if (((!IsTriggered) && (!IsRepeatable)) || (IsRepeatable))
            {
                // The flag is set before the handler runs, so a handler that calls Invoke again on
                // a non-repeatable event is turned away instead of recursing.
                IsTriggered = true;

                // A DelegatesTypes value with no matching case still marks the event as triggered
                // but calls nothing.
                switch (DelegateEventType)
                {
                    case DelegatesTypes.Void:
                        VoidEvent();
                        break;

                    case DelegatesTypes.Bool:
                        BoolEvent();
                        break;

                    case DelegatesTypes.Int:
                        IntEvent();
                        break;

                    case DelegatesTypes.String:
                        StringEvent();
                        break;

                    case DelegatesTypes.Float:
                        FloatEvent();
                        break;

                    case DelegatesTypes.Double:
                        DoubleEvent();
                        break;

                    case DelegatesTypes.Object:
                        ObjectEvent();
                        break;
                }
            }
        }
        /// <summary>
        /// Uses the same gate and flag as Invoke(), but the caller's type picks the delegate, so
        /// one event can fire several of its delegates. For a non-repeatable event, only the first
        /// call of either overload gets through.
        /// </summary>
        public void Invoke(DelegatesTypes type)
        {
            //Если событие еще не произошло или событие может повторяться
            if (((!IsTriggered) && (!IsRepeatable)) || (IsRepeatable))
            {
                IsTriggered = true;

                switch (type)
                {
                    case DelegatesTypes.Void:
                        VoidEvent();
                        break;

                    case DelegatesTypes.Bool:
                        BoolEvent();
                        break;

                    case DelegatesTypes.Int:
                        IntEvent();
                        break;

                    case DelegatesTypes.String:
                        StringEvent();
                        break;

                    case DelegatesTypes.Float:
                        FloatEvent();
                        break;

                    case DelegatesTypes.Double:
                        DoubleEvent();
                        break;

                    case DelegatesTypes.Object:
                        ObjectEvent();
                        break;
                }
            }
        }

        /// <summary>
        /// Routes a handler by its exact runtime type, so a delegate whose type matches none of the
        /// seven is dropped without an error. A null argument throws at GetType.
        /// </summary>
        public void AddEvent(object delegateEvent)
        {
            Type type = delegateEvent.GetType();

            if (type == typeof(VoidDelegate))
            {
                VoidEvent += (VoidDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(BoolDelegate))
            {
                BoolEvent += (BoolDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(IntDelegate))
            {
                IntEvent += (IntDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(StringDelegate))
            {
                StringEvent += (StringDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(FloatDelegate))
            {
                FloatEvent += (FloatDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(DoubleDelegate))
            {
                DoubleEvent += (DoubleDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(ObjectDelegate))
            {
                ObjectEvent += (ObjectDelegate)delegateEvent;
                return;
            }
        }
        /// <summary>
        /// Routes by the given kind instead of the runtime type. A handler of another delegate type
        /// throws InvalidCastException at the cast, and a null handler adds nothing.
        /// </summary>
        public void AddEvent(DelegatesTypes type, object delegateEvent)
        {
            switch (type)
            {
                case DelegatesTypes.Void:
                    VoidEvent += (VoidDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Bool:
                    BoolEvent += (BoolDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Int:
                    IntEvent += (IntDelegate)delegateEvent;
                    break;

                case DelegatesTypes.String:
                    StringEvent += (StringDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Float:
                    FloatEvent += (FloatDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Double:
                    DoubleEvent += (DoubleDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Object:
                    ObjectEvent += (ObjectDelegate)delegateEvent;
                    break;
            }
        }

        /// <summary>
        /// Removing a handler that was never added leaves the delegate unchanged; removing the last
        /// real handler leaves only EmptyHandler.
        /// </summary>
        public void RemoveEvent(object delegateEvent)
        {
            // Uses the same exact-type routing as AddEvent(object); an unmatched type leaves every
            // delegate as it was.
            Type type = delegateEvent.GetType();

            if (type == typeof(VoidDelegate))
            {
                VoidEvent -= (VoidDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(BoolDelegate))
            {
                BoolEvent -= (BoolDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(IntDelegate))
            {
                IntEvent -= (IntDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(StringDelegate))
            {
                StringEvent -= (StringDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(FloatDelegate))
            {
                FloatEvent -= (FloatDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(DoubleDelegate))
            {
                DoubleEvent -= (DoubleDelegate)delegateEvent;
                return;
            }
            else if (type == typeof(ObjectDelegate))
            {
                ObjectEvent -= (ObjectDelegate)delegateEvent;
                return;
            }
        }
        /// <summary>
        /// Mirrors AddEvent(DelegatesTypes, object) and follows the same cast rules. If a handler
        /// was added more than once, delegate removal takes away its last occurrence.
        /// </summary>
        public void RemoveEvent(DelegatesTypes type, object delegateEvent)
        {
            switch (type)
            {
                case DelegatesTypes.Void:
                    VoidEvent -= (VoidDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Bool:
                    BoolEvent -= (BoolDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Int:
                    IntEvent -= (IntDelegate)delegateEvent;
                    break;

                case DelegatesTypes.String:
                    StringEvent -= (StringDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Float:
                    FloatEvent -= (FloatDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Double:
                    DoubleEvent -= (DoubleDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Object:
                    ObjectEvent -= (ObjectDelegate)delegateEvent;
                    break;
            }
        }

        //Вспомогательные методы
        private void EmptyHandler()
        {

        }
    }
}
