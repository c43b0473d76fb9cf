using System;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// Represents the base of a feature's data handler, between its model and its script.
    /// </summary>
    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript _script;

        protected FeatureDataHandlerBase(FeatureViewModel model, FeatureSet featureSet)
        {
            Model = model;
            TempModel = (FeatureViewModel)model.Clone();
            FeatureId = featureSet.FeatureId;
        }

        /// <summary>
        /// Occurs when a job of the handler fails.
        /// </summary>
        public event EventHandler<string> ErrorMessage;

        #region Properties

        public FeatureViewModel Model { get; }

        /// <summary>
        /// Gets the model that reads from the driver fill.
        /// </summary>
        public FeatureViewModel TempModel { get; }

        public string FeatureId { get; }

        /// <summary>
        /// Gets or sets the script; the handler takes the data that it receives.
        /// </summary>
        public FeatureScript Script
        {
            get { return _script; }
            set
            {
                _script = value;
                _script.FeatureDataReceived += HandleFeatureDataReceived;
            }
        }

        public NetworkNode ReadNode { get; set; }

        public NetworkNode WriteNode { get; set; }

        #endregion

        #region Methods

        public virtual void ReadEnabled()
        {
        }

        public virtual void WriteEnabled()
        {
        }

        public abstract void ReadConfiguration();

        public abstract void WriteConfiguration();

        public abstract void HandleFeatureDataReceived(string featureName);

        protected void InvokeErrorMessage(string message)
        {
            ErrorMessage?.Invoke(this, message);
        }

        /// <summary>
        /// Runs the action and reports its exception as an error message.
        /// </summary>
        protected void ExecuteReadWriteFunction(Action action, string featureName)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                InvokeErrorMessage(featureName + ": " + exception.Message);
            }
        }

        #endregion
    }
}
