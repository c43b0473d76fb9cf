/*
 * Wraps the data model so that copying suspends event subscriptions and then reports a single
 * change.
 */
using FeatureGenerics.ViewModel;
using System;
using Utility;

namespace FeatureAmpDim
{
    public sealed partial class AmpDimViewModel : AmpDimViewModelData
    {
        public AmpDimViewModel(String featureId, String readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }

        public override void Copy(FeatureViewModel model)
        {
            // Events stay unsubscribed while base.Copy changes values, then one change
            // notification is raised before resubscribing.
            UnsubscribeEvents();
            base.Copy(model);
            InvokeViewModelChanged(true);
            SubscribeEvents();
        }
    }
}
