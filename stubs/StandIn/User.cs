// The user's hands for the stand-in: what a person does to the app, through the app's own controls.
// StandIn.Player and StandIn.User are the only stand-in API that Unity does not have.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn
{
    public static partial class User
    {
        /// <summary>A text component that the host's `show` lists while it is visible.</summary>
        internal interface IVisibleText { bool Visible { get; } string Shown { get; } }

        /// <summary>The texts now visible: active text components with their GameObject.</summary>
        public static IEnumerable<(GameObject go, string text)> VisibleTexts() =>
            World.Find<Component>(false).OfType<IVisibleText>().Where(t => t.Visible)
                .Select(t => (((Component)t).gameObject, t.Shown)).ToList();
    }
}
