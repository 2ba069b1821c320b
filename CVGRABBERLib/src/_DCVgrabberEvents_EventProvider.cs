/*
 * Connects .NET event handlers to a COM object's outgoing event interface through the standard
 * connection-point protocol. The constructor takes the COM object as a connection-point container,
 * and the first add_ call looks up the connection point through Init. Each add_ call creates its
 * own sink helper, registers it with Advise and keeps the returned cookie. Each remove_ call finds
 * the first helper holding an equal delegate of that event kind, unregisters it with Unadvise and
 * drops it. All add and remove calls share one helper list and one lock. When the last helper of
 * any kind goes, the connection point is released, and the next add starts over.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace CVGRABBERLib
{
	internal sealed partial class _DCVgrabberEvents_EventProvider : _DCVgrabberEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor and only read afterwards, so Init can look up the connection
		/// point again after a release.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds sink helpers for every event kind in one list. Null before the first add and again
		/// after the last remove; each remove_ method checks for null before it touches the list.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no connection is active. Each add_ method tests this field to decide whether
		/// Init must run first.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Runs only under the lock, from an add_ method that has found no active connection point.
		/// It replaces both the connection point and the helper list, so any helpers left in the
		/// old list would be forgotten.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
			// A fixed interface identifier. The container uses it to choose which outgoing
			// interface's connection point to return.
			Guid tmp_guid = new System.Guid(new byte[]  {86,98,195,79,70,75,211,17,153,18,0,96,8,44,53,230} );
			this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out pCP);
			this.m_ConnectionPoint = pCP;
			// The list is created again on each Init. Because the connection point and the list
			// are reset together, both are either set or null.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
	
		// Event support for 'ImageUpdated' event.
		public void add_ImageUpdated(_DCVgrabberEvents_ImageUpdatedEventHandler Delegate)
		{
			int cookie;
			// The helper is created outside the lock. Only the Advise call and the list update
			// need to be serialized.
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			// Locks on the provider itself, so add and remove calls for every event kind run one
			// at a time against the shared fields.
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Each handler gets its own COM subscription, even when the same delegate is added
				// twice. Adding a delegate twice gives two helpers and two cookies.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				// The cookie is the only key Unadvise accepts, so it must be stored on the helper
				// before the helper is listed.
				helper.m_dwCookie = cookie;		
				helper.m_ImageUpdatedDelegate = Delegate;	
				// Adds the helper to the list so the matching remove_ call can find it by
				// delegate.
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		/// <summary>
		/// Does nothing if the list is null, is empty, or holds no equal delegate of this kind.
		/// Delegates added for other event kinds are skipped because their field for this event is
		/// null.
		/// </summary>
		public void remove_ImageUpdated(_DCVgrabberEvents_ImageUpdatedEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					// The count is read before RemoveAt, so it counts the helper about to be
					// removed.
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Delegate equality compares the target and the method. If the same
							// handler was added twice, only the first matching helper is removed
							// on each call.
							if (helper.m_ImageUpdatedDelegate != null && helper.m_ImageUpdatedDelegate.Equals(Delegate))
							{
								// The helper is taken out of the list before Unadvise is called.
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								// A count of 1 means the list is now empty. For example, with one
								// ImageUpdated and one CVCError helper, the count is 2, so
								// removing the ImageUpdated handler keeps the connection point
								// open.
								if (count <= 1)
								{
									// Releases the runtime wrapper for the connection point. The
									// next add_ call runs Init, which finds the connection point
									// again and starts a fresh list.
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								// Stops after the first match, because the indexes after the
								// removed item have shifted.
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		// Event support for 'CVCError' event.
		public void add_CVCError(_DCVgrabberEvents_CVCErrorEventHandler Delegate)
		{
			int cookie;
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Works like add_ImageUpdated, except that the delegate is stored in the helper's
				// CVCError field, which is the field that remove_CVCError looks for.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;		
				helper.m_CVCErrorDelegate = Delegate;	
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		public void remove_CVCError(_DCVgrabberEvents_CVCErrorEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Matches only helpers whose CVCError field is set. A CVCError handler
							// cannot remove a subscription made for another event.
							if (helper.m_CVCErrorDelegate != null && helper.m_CVCErrorDelegate.Equals(Delegate))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		// Event support for 'ImagePropertyChanged' event.
		public void add_ImagePropertyChanged(_DCVgrabberEvents_ImagePropertyChangedEventHandler Delegate)
		{
			int cookie;
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Every event kind adds to the same list. This shared list is what lets the last
				// remove of any kind release the connection point.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;		
				helper.m_ImagePropertyChangedDelegate = Delegate;	
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		public void remove_ImagePropertyChanged(_DCVgrabberEvents_ImagePropertyChangedEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (helper.m_ImagePropertyChangedDelegate != null && helper.m_ImagePropertyChangedDelegate.Equals(Delegate))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								// Here, as in every remove_ method, the release happens only when
								// this removal empties the shared list, whatever kinds the earlier
								// helpers had.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		// Event support for 'ImageNotification' event.
		public void add_ImageNotification(_DCVgrabberEvents_ImageNotificationEventHandler Delegate)
		{
			int cookie;
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Uses the same connection point as every other event kind. Only the delegate
				// field set on the helper differs.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;		
				helper.m_ImageNotificationDelegate = Delegate;	
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		public void remove_ImageNotification(_DCVgrabberEvents_ImageNotificationEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (helper.m_ImageNotificationDelegate != null && helper.m_ImageNotificationDelegate.Equals(Delegate))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		// Event support for 'ImageNotificationInteger' event.
		public void add_ImageNotificationInteger(_DCVgrabberEvents_ImageNotificationIntegerEventHandler Delegate)
		{
			int cookie;
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Advise is called under the lock, so the cookie and the list entry are recorded
				// before another add or remove can run.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;		
				helper.m_ImageNotificationIntegerDelegate = Delegate;	
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		public void remove_ImageNotificationInteger(_DCVgrabberEvents_ImageNotificationIntegerEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (helper.m_ImageNotificationIntegerDelegate != null && helper.m_ImageNotificationIntegerDelegate.Equals(Delegate))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		// Event support for 'ImageNotificationFloat' event.
		public void add_ImageNotificationFloat(_DCVgrabberEvents_ImageNotificationFloatEventHandler Delegate)
		{
			int cookie;
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Follows the add pattern above. If Advise throws, the helper is never listed, and
				// the lock is released as the exception leaves the block.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;		
				helper.m_ImageNotificationFloatDelegate = Delegate;	
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		public void remove_ImageNotificationFloat(_DCVgrabberEvents_ImageNotificationFloatEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (helper.m_ImageNotificationFloatDelegate != null && helper.m_ImageNotificationFloatDelegate.Equals(Delegate))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		// Event support for 'ImageNotificationString' event.
		public void add_ImageNotificationString(_DCVgrabberEvents_ImageNotificationStringEventHandler Delegate)
		{
			int cookie;
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Follows the add pattern above, storing the delegate in the string-notification
				// field of the helper.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;		
				helper.m_ImageNotificationStringDelegate = Delegate;	
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		public void remove_ImageNotificationString(_DCVgrabberEvents_ImageNotificationStringEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (helper.m_ImageNotificationStringDelegate != null && helper.m_ImageNotificationStringDelegate.Equals(Delegate))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		// Event support for 'ImageNotificationBoolean' event.
		public void add_ImageNotificationBoolean(_DCVgrabberEvents_ImageNotificationBooleanEventHandler Delegate)
		{
			int cookie;
			_DCVgrabberEvents_SinkHelper helper = new _DCVgrabberEvents_SinkHelper();
			lock(this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Follows the add pattern above, storing the delegate in the boolean-notification
				// field of the helper.
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;		
				helper.m_ImageNotificationBooleanDelegate = Delegate;	
				this.m_aEventSinkHelpers.Add(helper);
			}
		}
		public void remove_ImageNotificationBoolean(_DCVgrabberEvents_ImageNotificationBooleanEventHandler Delegate)
		{
			lock(this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int index = 0, count = this.m_aEventSinkHelpers.Count;
					if (0 < count)
					{
						do
						{
							_DCVgrabberEvents_SinkHelper helper = (_DCVgrabberEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// The last of the remove methods. The search, the Unadvise call and
							// the release on the final helper work as they do for ImageUpdated.
							if (helper.m_ImageNotificationBooleanDelegate != null && helper.m_ImageNotificationBooleanDelegate.Equals(Delegate))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++index < count);
					}
				}
			}
		}
	
		/// <summary>
		/// Only stores the container; no COM call is made until the first handler is added. The
		/// cast fails at once if the object does not implement IConnectionPointContainer.
		/// </summary>
		public _DCVgrabberEvents_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
		}

		/// <summary>
		/// Calls Finalize directly, then tells the garbage collector to skip this object's
		/// finalizer, so that cleanup does not run a second time during collection.
		/// </summary>
		public void Dispose()
		{
			this.Finalize();
			System.GC.SuppressFinalize(this);
		}
	}
}
