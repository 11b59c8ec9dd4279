/*
 * Checks ViewModelBase on its own. It covers which PropertyChanged names its setters raise, which
 * expressions RaisePropertyChanged refuses, the per-type PrivateData kept in the static
 * ExchangeDataDictionary, the shared Notifier, and the text conversion of AnimationMode. Changes
 * subscribes a list before the steps under test, so each test can compare the exact names raised
 * and their order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;
using ZalmeLor;

// The library and the stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalmeLor.Tests
{
    public class PersonViewModel : ViewModelBase
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            // SetPropertyValue gets the field by reference and the property through the lambda,
            // whose name it raises.
            set { SetPropertyValue(ref _name, value, () => this.Name); }
        }

        /// <summary>
        /// The static property Count and the field Age exist only so that RaisePropertyChanged can
        /// be shown refusing them.
        /// </summary>
        public static int Count { get; set; }

        public int Age;
    }

    public class DraftViewModel : ViewModelBase
    {
    }

    public class ViewModelBaseTests
    {
        private static List<string> Changes(ViewModelBase viewModel)
        {
            var names = new List<string>();
            viewModel.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
            return names;
        }

        [Fact]
        public void SetPropertyValueRaisesTheNameOnlyWhenTheValueChanges()
        {
            var viewModel = new PersonViewModel();
            var names = Changes(viewModel);

            viewModel.Name = "Ada";
            viewModel.Name = "Ada";
            viewModel.Name = null;
            viewModel.Name = null;

            // Each repeated assignment raises nothing, for "Ada" as for null, so only the two real
            // changes are listed.
            Assert.Equal(new[] { "Name", "Name" }, names);
        }

        [Fact]
        public void RaisePropertyChangedRefusesAnythingButAnInstanceProperty()
        {
            var viewModel = new PersonViewModel();
            var names = Changes(viewModel);

            // Refused in turn are a static property, a field and a method call, and none of them
            // raises anything before throwing.
            Assert.Throws<ArgumentException>(() => viewModel.RaisePropertyChanged(() => PersonViewModel.Count));
            Assert.Throws<ArgumentException>(() => viewModel.RaisePropertyChanged(() => viewModel.Age));
            Assert.Throws<ArgumentException>(() => viewModel.RaisePropertyChanged(() => viewModel.ToString()));
            Assert.Empty(names);
        }

        [Fact]
        public void StatePropertiesNotifyAndIsNotBusyFollowsIsBusy()
        {
            var viewModel = new PersonViewModel();
            var names = Changes(viewModel);

            viewModel.IsDirty = true;
            viewModel.IsBusy = true;
            viewModel.ExchangeData = 7;
            viewModel.Callback = (sender, data) => { };

            // The exact list shows that IsNotBusy raises no name of its own, although it reads the
            // opposite of IsBusy.
            Assert.Equal(new[] { "IsDirty", "IsBusy", "ExchangeData", "Callback" }, names);
            Assert.False(viewModel.IsNotBusy);
        }

        [Fact]
        public void PrivateDataReachesTheNextInstanceOfTheType()
        {
            // PrivateData set on one instance is read by a fresh instance of the same type. The
            // value is kept under the type's short Name, and another type sees null.
            new DraftViewModel().PrivateData = "draft";

            Assert.Equal("draft", new DraftViewModel().PrivateData);
            Assert.Equal("draft", ViewModelBase.ExchangeDataDictionary[typeof(DraftViewModel).Name]);
            Assert.Null(new PersonViewModel().PrivateData);
        }

        [Fact]
        public void NotifierReachesEachSubscriberUntilItIsRemoved()
        {
            // A view model is constructed first, and constructing one of another type afterwards
            // keeps the same Notifier object.
            new PersonViewModel();
            Notifier notifier = ViewModelBase.Notifier;
            new DraftViewModel();
            Assert.Same(notifier, ViewModelBase.Notifier);

            var seen = new List<string>();
            object reply = null;
            EventHandler<Notifier.NotificationEventArgs> first = (sender, e) => { seen.Add("first " + e.Tag + " " + e.Data); e.Callback("thanks"); };
            EventHandler<Notifier.NotificationEventArgs> second = (sender, e) => seen.Add("second " + e.Tag);
            notifier.Notify += first;
            notifier.Notify += second;

            // Only the first handler answers through Callback, which sets reply. After it is
            // removed, the second notification, sent without a callback, reaches only the second
            // handler.
            notifier.RaiseNotify(new Notifier.NotificationEventArgs("saved", 42, answer => reply = answer));
            notifier.Notify -= first;
            notifier.RaiseNotify(new Notifier.NotificationEventArgs("closed", null));
            // The Notifier is shared, so the second handler is removed to keep it from hearing
            // other tests.
            notifier.Notify -= second;

            Assert.Equal(new[] { "first saved 42", "second saved", "second closed" }, seen);
            Assert.Equal("thanks", reply);
        }

        [Fact]
        public void AnimationModeComesFromXamlText()
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(AnimationMode));

            Assert.True(converter.CanConvertFrom(typeof(string)));
            Assert.Equal(AnimationMode.Forward, converter.ConvertFrom("Forward"));
            Assert.Equal(AnimationMode.Backward, converter.ConvertFrom("Backward"));
        }

        [Fact]
        public void AnimationModeIsNoneForAnyOtherText()
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(AnimationMode));

            // Matching is case-sensitive, and unknown text gives None rather than an exception.
            Assert.Equal(AnimationMode.None, converter.ConvertFrom("forward"));
            Assert.Equal(AnimationMode.None, converter.ConvertFrom("Sideways"));
        }
    }
}
