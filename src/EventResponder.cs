/// <summary>
/// A receiver of an EventRelay: triggered with the impact of the entry (null for a trigger entry),
/// reset with the relay.
/// </summary>
public interface EventResponder
{
	void OnTriggered(AudioEventData eventData);

	void Reset();
}
