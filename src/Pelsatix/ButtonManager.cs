/*
 * Wires UI buttons to methods at startup by reflection, driven by a list of assignments set in the
 * Inspector. For each assignment it searches the target object's MonoBehaviours for a public
 * method with the given name and no parameters. It wraps that method as a UnityAction and adds it
 * as an onClick listener, so the binding lasts as long as the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace Pelsatix
{
    public class ButtonManager : MonoBehaviour
    {
        [Serializable]
        public class ButtonAssignment
        {
            public Button button;                // UI button
            public GameObject targetGameObject;  // GameObject with the script
            public string methodName;            // Name of the method to call
        }

        public List<ButtonAssignment> assignments;

        void Start()
        {
            foreach (var assignment in assignments)
            {
                // An assignment missing its button, its target or its method name is skipped
                // without any log.
                if (assignment.button == null || assignment.targetGameObject == null || string.IsNullOrEmpty(assignment.methodName))
                    continue;

                foreach (var comp in assignment.targetGameObject.GetComponents<MonoBehaviour>())
                {
                    // GetMethod by name alone finds only public methods, and it throws if the name
                    // is overloaded on that type.
                    MethodInfo methodInfo = comp.GetType().GetMethod(assignment.methodName);

                    if (methodInfo != null && methodInfo.GetParameters().Length == 0)
                    {
                        UnityAction action = System.Delegate.CreateDelegate(typeof(UnityAction), comp, methodInfo.Name) as UnityAction;
                        if (action != null)
                        {
                            assignment.button.onClick.AddListener(action);
                            Debug.Log($"Bound {assignment.methodName} to {assignment.button.name}");
                        }
                        else
                        {
                            Debug.LogWarning($"Could not create delegate for method: {assignment.methodName}");
                        }

                        // The first component whose method matches ends the search, whether or not
                        // the delegate was made. A same-named method on a later component is never
                        // tried.
                        break;
                    }
                }
            }
        }




    }
}
