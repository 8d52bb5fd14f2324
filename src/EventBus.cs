using System;
using Pelnevia.Core;
using Pelnevia.Utils;
using UnityEngine.Events;

/// <summary>
/// The game's publish/subscribe bus. Events are enum values (GameEvent, ActorEventId,
/// ArrowEventKind, FeedbackEvent, InputAction2, EventType_ScreenState, EventType_Analytics) and
/// handlers are parameterless UnityActions. There is ONE registry keyed on the enum's integer
/// value, shared by all enum types, so (GameEvent)800 and a member of any enum with the value 800
/// are the same event; the enums keep disjoint ranges except where two names are meant to join.
/// AddListener binds a handler to an event, RemoveListener unbinds it, Trigger delivers the event
/// at once to every handler bound to its value and QueueEvent on the next frame.
/// The registry itself is Pelnevia.Core.EventRegistry, on a hidden object made on first use:
/// - The value 0 is the "no event" id of every enum (GameEvent.None, ArrowEventKind.None, an
///   unmapped InputAction2); firing it delivers nothing.
/// - A handler is stored once per event: adding it again does nothing, removing it uses delegate
///   equality, so a separately built `new UnityAction(x)` removes `x`.
/// - Delivery works on a copy of the handler list, so handlers may add or remove handlers (also
///   themselves) while an event is delivered; the change applies from the next delivery on.
/// - As in UnityEvent, a handler whose target object has been destroyed is dropped, and an
///   exception in one handler is logged and does not stop the others.
/// </summary>
public static class EventBus
{
    private static EventRegistry s_registry;

    private static EventRegistry Registry
    {
        get
        {
            if (s_registry == null)
            {
                s_registry = PersistentHost.Create<EventRegistry>("EventBus");
            }
            return s_registry;
        }
    }

    #region Bind

    public static void AddListener(Enum id, UnityAction handler)
    {
        Registry.Add(KeyOf(id), handler);
    }

    #endregion

    #region Unbind

    public static void RemoveListener(Enum id, UnityAction handler)
    {
        Registry.Remove(KeyOf(id), handler);
    }

    #endregion

    #region Fire

    /// <summary>
    /// Delivers the event at once to every handler bound to its value.
    /// </summary>
    public static void Trigger(Enum id)
    {
        Registry.Deliver(KeyOf(id));
    }

    /// <summary>
    /// Delivers the event on the next frame instead of now, so a handler that switches screens
    /// does not run inside the caller (for example inside a button click of the old screen).
    /// </summary>
    public static void QueueEvent(Enum id)
    {
        GameTime.Schedule(() => Trigger(id));
    }

    #endregion

    private static int KeyOf(Enum id)
    {
        return Convert.ToInt32(id);
    }
}
