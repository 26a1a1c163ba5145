// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls: the attached behavior and trigger collections.

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Attached collections of behaviors and triggers for XAML:
    /// <c>&lt;i:Interaction.Behaviors&gt;</c> and <c>&lt;i:Interaction.Triggers&gt;</c>.
    /// Each collection is created on first access, stored on the element and attached to it, so
    /// items added later are attached to the element at once.
    /// </summary>
    public static class Interaction
    {
        // Registered under other names than "Behaviors" and "Triggers" so XAML treats the
        // attached properties as read-only collections, filled through the Get methods.
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }

            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
                triggers.Attach(obj);
            }

            return triggers;
        }
    }
}
