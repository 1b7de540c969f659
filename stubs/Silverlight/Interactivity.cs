// Stand-in for Blend's System.Windows.Interactivity, not the library itself: the trigger action
// base this project derives from, and what a trigger calls to attach an action to an element and
// fire it. No XAML trigger runs here; a caller plays the trigger.
using System;

namespace System.Windows.Interactivity
{
    public abstract class TargetedTriggerAction<T> : DependencyObject where T : class
    {
        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        /// <summary>
        /// What the trigger calls when it fires.
        /// </summary>
        public void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected abstract void Invoke(object parameter);
    }
}
