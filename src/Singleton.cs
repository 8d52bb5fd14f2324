/*
 * Stores one static instance for each concrete subclass T. Register runs from AddSingleton before
 * Initialize and saves the component as the instance. If an instance already exists, it logs an
 * InvalidOperationException and still replaces the stored instance with the newer component.
 */
using System;

public abstract class Singleton<T> : ManagedBehaviour
    where T : ManagedBehaviour
{
    private static T instance;

    /// <summary>
    /// Null until Register has run for this T.
    /// </summary>
    protected static T Instance
    {
        get
        {
            return Singleton<T>.instance;
        }
    }

    protected sealed override void Register()
    {
        if (Singleton<T>.instance != null)
        {
#pragma warning disable DMD0002 // Application code doesn't catch or wrap special exceptions
#pragma warning disable DMD0001 // Applicaton code doesn't throw special exceptions
            Logger.LogException(this, LogLevel.Error, new InvalidOperationException("Cannot create more than one instance of " + base.GetType().Name + "!"));
#pragma warning restore DMD0001 // Applicaton code doesn't throw special exceptions
#pragma warning restore DMD0002 // Application code doesn't catch or wrap special exceptions
        }

        Singleton<T>.instance = this as T;
    }
}
