using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;

namespace FeatureGenerics.Scripts
{
    /// <summary>
    /// Represents the base of a feature script, which reads and writes the feature on the network nodes.
    /// </summary>
    public abstract class FeatureScript
    {
        private readonly ICommunicationManager _commManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureScript"/> class.
        /// </summary>
        /// <param name="commManager">The communication manager.</param>
        /// <param name="featureData">The feature data tables to start from, or null for none.</param>
        protected FeatureScript(ICommunicationManager commManager, Dictionary<string, DataTable> featureData)
        {
            _commManager = commManager;
            FeatureData = featureData ?? new Dictionary<string, DataTable>();
        }

        /// <summary>
        /// Occurs when the data of a feature has been read.
        /// </summary>
        public event Action<string> FeatureDataReceived;

        protected Dictionary<string, DataTable> FeatureData { get; }

        #region Methods

        public abstract List<ushort> UsedMemoryBanks();

        public DataTable GetData(string featureName)
        {
            return FeatureData[featureName];
        }

        /// <summary>
        /// Runs the action for the node and, after a read, raises <see cref="FeatureDataReceived"/>.
        /// </summary>
        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            action();
            if (status == ReadWriteStatus.Read)
            {
                FeatureDataReceived?.Invoke(featureName);
            }
        }

        protected void ReadMemoryBank(ushort bank, byte address, byte length, Action<CommunicationMessage> callback, NetworkNode node)
        {
            callback(new CommunicationMessage { Data = _commManager.ReadMemoryBank(bank, address, length, node) });
        }

        protected void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
        {
            _commManager.WriteMemoryBank(bank, address, data, node);
        }

        protected void UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            _commManager.UnlockMemoryBank(bank, node);
        }

        protected void LockMemoryBank(ushort bank, NetworkNode node)
        {
            _commManager.LockMemoryBank(bank, node);
        }

        protected void WriteCommandEntry(ushort bank, byte command, byte[] data, NetworkNode node, bool flag)
        {
            _commManager.WriteCommandEntry(bank, command, data, node, flag);
        }

        #endregion
    }
}
