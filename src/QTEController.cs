/*
 * Holds quick-time events, updates each one per tick with the frame delta, and removes those that
 * report they are over.
 */
using System.Collections.Generic;
using UnityEngine;

public class QTEController : BaseObject
{
	protected List<QuickTimeEvent> events = new List<QuickTimeEvent>();


	/// <summary>
	/// The event is started before being queued, whereas addQTEvent queues it without starting it.
	/// </summary>
	public void addAndStartQTEvent(QuickTimeEvent event_)
	{
		event_.start();
		events.Add(event_);
	}

	public void addQTEvent(QuickTimeEvent event_)
	{
		events.Add(event_);
	}

	public override void onUpdate(float delta)
	{
		base.onUpdate(delta);

		if (events.Count > 0)
		{
			// Walking backwards lets RemoveAt drop an event without skipping the one after it.
			for (int i = events.Count - 1; i >= 0; --i)
			{
				events[i].updateEvent(delta);

				if (events[i].isOver())
				{
					QuickTimeEvent currentEvent = events[i];
					events.RemoveAt(i);
				}
			}
		}
	}
}
