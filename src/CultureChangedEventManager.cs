/*
 * Lets listeners receive culture changes without the static event holding strong references to
 * them. The manager is created on first use through CurrentManager. On creation it subscribes once
 * to LocalizationManager.OnCultureChanged, however many listeners exist. Each raised event is
 * forwarded by DeliverEventToList to every listener in m_listeners that is still alive.
 */
using System;
using System.Windows;

namespace Siemens.Common.Localization
{
   public class CultureChangedEventManager : WeakEventManager
   {
      private CultureChangedEventManager()
      {
         m_listeners = new WeakEventManager.ListenerList();
         // The delegate is kept in a field so that StopListening removes the same instance
         // StartListening added.
         cultureDelegate = OnCultureChanged;
         // There is no event source object, because the event being watched is static.
         StartListening(null);
      }

      public static void AddListener(IWeakEventListener listener)
      {
         CurrentManager.m_listeners.Add(listener);
      }

      private void OnCultureChanged(object sender, CultureChangedEventArgs args)
      {
         DeliverEventToList(sender, args, m_listeners);
      }

      public static void RemoveListener(IWeakEventListener listener)
      {
         if (listener != null)
         {
            CurrentManager.m_listeners.Remove(listener);
         }
      }

      protected override void StartListening(object source)
      {
         LocalizationManager.OnCultureChanged += cultureDelegate;
      }

      protected override void StopListening(object source)
      {
         LocalizationManager.OnCultureChanged -= cultureDelegate;
      }

      #region Private

      /// <summary>
      /// Creates the manager on first access and registers it with SetCurrentManager, so later
      /// lookups return that same instance.
      /// </summary>
      private static CultureChangedEventManager CurrentManager
      {
         get
         {
            Type managerType = typeof(CultureChangedEventManager);
            var currentManager = (CultureChangedEventManager)GetCurrentManager(managerType);
            if (currentManager == null)
            {
               currentManager = new CultureChangedEventManager();
               SetCurrentManager(managerType, currentManager);
            }
            return currentManager;
         }
      }

      #endregion

      #region Fields

      private WeakEventManager.ListenerList m_listeners;

      #endregion

      private OnCultureChangeDelegate cultureDelegate;
   }
}
