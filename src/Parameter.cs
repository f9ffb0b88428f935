/*
 * Produces a value at runtime from inspector settings. With no TargetObject it returns
 * ParameterName itself as a string. Otherwise it looks up the component named ComponentName on
 * TargetObject and, by reflection, either reads that component's public property named
 * ParameterName or binds its public method of that name into a delegate whose type follows
 * DelegateType. ParameterizedEvent collects these values as the arguments of its event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    [Serializable]
    public class Parameter
    {
        [SerializeField] private GameObject targetObject;
        [Space]
        [SerializeField] private string componentName;
        [SerializeField] private string parameterName;
        [Space]
        [SerializeField] private bool isMethod;
        [SerializeField] private DelegatesTypes delegateType;

        public GameObject TargetObject { get => targetObject; set => targetObject = value; }
        public string ComponentName { get => componentName; set => componentName = value; }
        public string ParameterName { get => parameterName; set => parameterName = value; }
        public bool IsMethod { get => isMethod; set => isMethod = value; }
        public DelegatesTypes DelegateType { get => delegateType; set => delegateType = value; }

        public object GetParameter()
        {
            if (TargetObject != null)
            {
                if (!IsMethod)
                {
                    // GetComponent(string) finds the component by its type name, and GetProperty
                    // finds only public properties, so fields cannot be read this way; the value
                    // comes back boxed as object.
                    return TargetObject.GetComponent(ComponentName).GetType().GetProperty(ParameterName).GetValue(TargetObject.GetComponent(ComponentName));
                }
                else
                {
                    // VoidDelegate is what remains when DelegateType matches none of the cases.
                    Type tempType = typeof(VoidDelegate);

                    switch (DelegateType)
                    {
                        case DelegatesTypes.Void:
                            {
                                tempType = typeof(VoidDelegate);
                            }
                            break;
                        case DelegatesTypes.Bool:
                            {
                                tempType = typeof(BoolDelegate);
                            }
                            break;
                        case DelegatesTypes.Int:
                            {
                                tempType = typeof(IntDelegate);
                            }
                            break;
                        case DelegatesTypes.String:
                            {
                                tempType = typeof(StringDelegate);
                            }
                            break;
                        case DelegatesTypes.Float:
                            {
                                tempType = typeof(FloatDelegate);
                            }
                            break;
                        case DelegatesTypes.Double:
                            {
                                tempType = typeof(DoubleDelegate);
                            }
                            break;
                        case DelegatesTypes.Object:
                            {
                                tempType = typeof(ObjectDelegate);
                            }
                            break;
                    }

                    // CreateDelegate binds the method to the component instance, so the method's
                    // signature must match the chosen delegate type or the call throws an
                    // ArgumentException.
                    return TargetObject.GetComponent(ComponentName).GetType().GetMethod(ParameterName).CreateDelegate(tempType, TargetObject.GetComponent(ComponentName));
                }
            }
            else
            {
                // Without a target, the name itself serves as a literal string argument.
                return ParameterName;
            }
        }
    }
}
