/*
 * Lets callers register and remove callbacks to run on completion.
 */
using System;

public interface ICompletionNotifier
{
	void AddCompletionCallback(Action callback);

	void RemoveCompletionCallback(Action callback);
}
