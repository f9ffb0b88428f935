/*
 * Builds an argument list by calling GetParameter on each Parameter in list order and passes that
 * list to MainEvent's Invoke, so the event receives values resolved at the moment of the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    [Serializable]
    public class ParameterizedEvent
    {
        [SerializeField] private List<Parameter> parameters;
        [Space]
        [SerializeField] private Event mainEvent;

        public List<Parameter> Parameters { get => parameters; set => parameters = value; }
        public Event MainEvent { get => mainEvent; set => mainEvent = value; }

        public void Invoke()
        {
            List<object> tempObjects = new List<object>();

            for (int i = 0; i < Parameters.Count; i++)
            {
                tempObjects.Add(Parameters[i].GetParameter());
            }

            MainEvent.Invoke(tempObjects);
        }
    }
}
