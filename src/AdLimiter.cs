/*
 * Stateless abstract base: subclasses supply all behavior through these four methods.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class AdLimiter {
    /// <summary>
    /// Hashtable values are untyped objects, so implementations must cast each setting themselves.
    /// </summary>
    public abstract void parse_parameters(Hashtable param_in);
    public abstract bool should_ignore_global();
    public abstract bool should_show();
    public abstract void shown();
}
