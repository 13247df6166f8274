using System;
using System.Linq;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Observer class for commands. This object will watch a command and update the state of the
    /// observers when the command state changes.
    /// </summary>
    public sealed class CommandObserver
    {
        #region Private Members

        private ApplicationCommand _command;
        private ICommandObserverCollection _observers = new ICommandObserverCollection();

        #endregion

        #region Constructors

        /// <summary>
        /// Command observer object.
        /// </summary>
        /// <param name="command"></param>
        public CommandObserver(ApplicationCommand command)
        {
            // With a null command the observer stays inert. No events are hooked, and Add and
            // Remove return early.
            if (command == null)
            {
                return;
            }
            else
            {
                _command = command;
                // The command's events hold a reference to this observer, so Dispose must unhook
                // them to let the observer be collected.
                _command.CommandStateChange += new EventHandler<ItemEnableEventArgs>(command_CommandStateChange);
                _command.CommandVisibilityChange += new EventHandler<ItemVisibilityEventArgs>(command_CommandVisibilityChange);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The related application command.
        /// </summary>
        public ApplicationCommand Command
        {
            get { return _command; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Method to Add a observer to the Observer collection to be updated.
        /// </summary>
        /// <param name="observer"></param>
        public void Add(ICommandObserver observer)
        {
            if (_command == null || observer == null) return;
            // The observer is brought to the command's current state at once, since it only hears
            // about later changes.
            observer.Enabled = _command.Enabled;
            observer.Visible = _command.Visible;
            _observers.Add(observer);
        }

        /// <summary>
        /// Method to Remove an observer from the observer collection
        /// to be updated.
        /// </summary>
        /// <param name="observer"></param>
        public void Remove(ICommandObserver observer)
        {
            if (_command == null || observer == null) return;
            _observers.Remove(observer);
        }

        #endregion

        #region AOM Framework Event Handlers
        /// <summary>
        /// State change event for this CommandObserver. If the command state changes, all the observers to this
        /// CommandObserver should be updated to match the state of the command.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void command_CommandStateChange(object sender, ItemEnableEventArgs e)
        {
            // For each observer, determine if enabled/disable is being changed
            // for each observer in the collection being watched.
            foreach (ICommandObserver observer in _observers)
            {
                // Uses the value carried by the event, not the command's Enabled property.
                observer.Enabled = e.IsEnabled;
            }
        }
        /// <summary>
        /// Visibility change for this CommandObserver.  If the command visibility changes, all the observers to this
        /// CommandObserver should be updated to match the visibility of the command.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void command_CommandVisibilityChange(object sender, ItemVisibilityEventArgs e)
        {
            // For each observer, determine if visibility is being changed
            // For each observer in the collection being watched.
            foreach (ICommandObserver observer in _observers)
            {
                observer.Visible = e.IsVisible;
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose the CommandObserver object.
        /// </summary>
        public void Dispose()
        {
            if (_command != null)
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method.
                _command.CommandStateChange -= new EventHandler<ItemEnableEventArgs>(command_CommandStateChange);
                _command.CommandVisibilityChange -= new EventHandler<ItemVisibilityEventArgs>(command_CommandVisibilityChange);
            }

            // With _command null, later Add and Remove calls return before touching the nulled
            // collection.
            _command = null;
            _observers.Clear();
            _observers = null;
        }

        #endregion
    }
}
