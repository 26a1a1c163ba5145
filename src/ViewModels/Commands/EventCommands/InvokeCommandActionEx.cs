/*
 * Lets an event trigger run an ICommand and hand it the attached element, the event's arguments
 * and a bound parameter together. Invoke builds a fresh EventCommandParameter on each firing and
 * passes that same instance to CanExecute and then to Execute.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace PETWpf.ViewModels.Commands.EventCommands
{
    // Define a wrapper class for the event parameters
    class EventCommandParameter
    {
        /// <summary>
        /// The element the action is attached to, which is not necessarily the original source of a
        /// routed event.
        /// </summary>
        public DependencyObject Sender { get; set; }
        /// <summary>
        /// Null when the trigger passes a parameter that is not an EventArgs.
        /// </summary>
        public EventArgs EventArgs { get; set; }
        public object Parameter { get; set; }
    }

    class InvokeCommandActionEx : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandActionEx), null);
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandActionEx), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // Nothing happens while the action is detached or when no command is bound. The
            // command is read once so that CanExecute and Execute see the same instance.
            if (AssociatedObject != null)
            {
                ICommand command = Command;

                if (command != null)
                {
                    EventCommandParameter ecp = new EventCommandParameter()
                    {
                        Sender = AssociatedObject,
                        Parameter = GetValue(CommandParameterProperty),
                        EventArgs = parameter as EventArgs
                    };

                    // Execute runs only when CanExecute accepts this same parameter object.
                    if (command.CanExecute(ecp))
                    {
                        command.Execute(ecp);
                    }
                }
            }
        }
    }
}
