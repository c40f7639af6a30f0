using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class Extensions {
    // The element with the smallest value; OrderBy is stable, so the first of equals.
    public static T MinValue<T>(this IEnumerable<T> source, Func<T, float> selector) {
        return source.OrderBy(selector).FirstOrDefault();
    }

    public static T GetInterface<T>(this GameObject gameObject) where T : class {
        return gameObject.GetComponents<Component>().OfType<T>().FirstOrDefault();
    }
}
