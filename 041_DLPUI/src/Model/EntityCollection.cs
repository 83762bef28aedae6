/*
 * Keeps a list of entities; AddGroup notifies OnAdd subscribers after adding, whereas AddCustomer
 * adds without raising the event.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DLP.UI.Model
{
	public class EntityCollection
	{
		public List<Entity> Entities { get; set; }	= new List<Entity>();
		public void AddCustomer(Entity c) { Entities.Add(c); }

		public void AddGroup(Entity g)
		{
			Entities.Add(g);
			// The null-conditional call skips the event when nothing is subscribed.
			OnAdd?.Invoke(g);
		}

		public event Action<Entity> OnAdd;

	}
}
