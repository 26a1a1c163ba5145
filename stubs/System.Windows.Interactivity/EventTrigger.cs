// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls: a trigger fired by a named event.

using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Runs its actions whenever the element raises the event named by <see cref="EventName"/>,
    /// passing the event's arguments as the action parameter. Any public CLR event whose handler
    /// takes (object, EventArgs-derived) works, routed events included.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            "EventName", typeof(string), typeof(EventTrigger),
            new FrameworkPropertyMetadata("Loaded", OnEventNameChanged));

        private static readonly MethodInfo OnEventMethod =
            typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private object _source;
        private EventInfo _eventInfo;
        private Delegate _handler;

        public EventTrigger()
        {
        }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            HookEvent(AssociatedObject, EventName);
        }

        protected override void OnDetaching()
        {
            UnhookEvent();
            base.OnDetaching();
        }

        private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (EventTrigger)d;
            if (trigger.AssociatedObject != null)
            {
                trigger.UnhookEvent();
                trigger.HookEvent(trigger.AssociatedObject, (string)e.NewValue);
            }
        }

        private void HookEvent(object source, string eventName)
        {
            if (source == null || string.IsNullOrEmpty(eventName))
            {
                return;
            }

            EventInfo eventInfo = source.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException(
                    "The event '" + eventName + "' was not found on " + source.GetType().Name + ".");
            }

            MethodInfo invoke = eventInfo.EventHandlerType.GetMethod("Invoke");
            ParameterInfo[] parameters = invoke.GetParameters();
            if (parameters.Length != 2 || !typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType))
            {
                throw new ArgumentException(
                    "The event '" + eventName + "' does not have an (object, EventArgs) handler.");
            }

            // Binding OnEvent(object, EventArgs) to the event's own handler type is allowed since
            // the event's argument type derives from EventArgs.
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, OnEventMethod);
            eventInfo.AddEventHandler(source, _handler);
            _source = source;
            _eventInfo = eventInfo;
        }

        private void UnhookEvent()
        {
            if (_eventInfo != null)
            {
                _eventInfo.RemoveEventHandler(_source, _handler);
            }

            _source = null;
            _eventInfo = null;
            _handler = null;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(e);
        }
    }
}
