/*
 * Base for types that carry properties, methods, events and indexers, with a linear Equals lookup
 * for each kind. The constructor creates the property, method and event lists with this container
 * as owner, but leaves indexers null for the derived type to create, as Class does.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// A type that holds properties, methods, events and indexers.
	/// </summary>
	public abstract class MemberContainer : AbstractType
	{
		protected Properties properties;
		protected Methods methods;
		protected Events events;
		/// <summary>
		/// Until a derived constructor assigns this, Indexers returns null and HasIndexer throws
		/// NullReferenceException from its foreach.
		/// </summary>
		protected Indexers indexers;
		
		public MemberContainer() : base()
		{
			properties = new Properties(this);
			methods = new Methods(this);
			events = new Events(this);
		}
		
		[XmlArray("Indexers"), XmlArrayItem("Indexer", typeof(Indexer))]
		public Indexers Indexers
		{
			get
			{
				return indexers;
			}
			set
			{
				indexers = value;
			}
		}
		
		[XmlArray("Properties"), XmlArrayItem("Property", typeof(Property))]
		public Properties Properties
		{
			get
			{
				return properties;
			}
			set
			{
				properties = value;
			}
		}
		
		[XmlArray("Methods"), XmlArrayItem("Method", typeof(Method))]
		public Methods Methods
		{
			get
			{
				return methods;
			}
			set
			{
				methods = value;
			}
		}
		
		[XmlArray("Events"), XmlArrayItem("Event", typeof(Event))]
		public Events Events
		{
			get
			{
				return events;
			}
			set
			{
				events = value;
			}
		}
		
		/// <summary>
		/// Each Has method returns true at the first list item whose Equals matches the argument,
		/// and false for an empty list.
		/// </summary>
		public bool HasProperty(Property p)
		{
			foreach(Property x in properties)
			{
				if(x.Equals(p))
					return true;
			}
			return false;
		}
		
		public bool HasMethod(Method m)
		{
			foreach(Method x in methods)
			{
				if(x.Equals(m))
					return true;
			}
			return false;
		}
		
		public bool HasEvent(Event e)
		{
			foreach(Event x in events)
			{
				if(x.Equals(e))
					return true;
			}
			return false;
		}
		
		public bool HasIndexer(Indexer i)
		{
			foreach(Indexer x in indexers)
			{
				if(x.Equals(i))
					return true;
			}
			return false;
		}
	}
}
