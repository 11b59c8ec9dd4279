namespace ZalmeLor
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Reflection;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Inherit <see cref="ViewModelBase"/> for WPF and SL MVVM Projects.  
  /// </summary>
  public class ViewModelBase : INotifyPropertyChanged
  {
    #region Class: ExchangeDataAvailableEventArgs : EventArgs

    /// <summary>
    /// ExchangeData Properties raises this event. Contains the ExchangeData
    /// </summary>
    public class ExchangeDataAvailableEventArgs : EventArgs
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="ExchangeDataAvailableEventArgs" /> class.
      /// </summary>
      /// <param name="exchangeData">The exchange data.</param>
      /// <param name="parentVM">The parent VM.</param>
      public ExchangeDataAvailableEventArgs(object exchangeData, ViewModelBase parentVM)
      {
        // parentVM is stored as given, and the constructor does not check it.
        this.ExchangeData = exchangeData;
        this.ParentVM = parentVM;
      }

      /// <summary>
      /// Gets the exchange data.
      /// </summary>
      /// <value>The exchange data.</value>
      public object ExchangeData { get; private set; }

      /// <summary>
      /// Gets the parent VM.
      /// </summary>
      /// <value>The parent VM.</value>
      public ViewModelBase ParentVM { get; private set; }
    }

    #endregion Class: ExchangeDataAvailableEventArgs : EventArgs

    #region Class: ChildWindowClosedEventArgs : EventArgs

    /// <summary>
    /// Child Window has been closed.  Returns the Dialog Result by the EventArgs parameter.
    /// </summary>
    public class ChildWindowClosedEventArgs : EventArgs
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="ChildWindowClosedEventArgs"/> class.
      /// </summary>
      /// <param name="dialogResult">if set to <c>true</c> [dialog result].</param>
      public ChildWindowClosedEventArgs(bool dialogResult) { this.DialogResult = dialogResult; }

      /// <summary>
      /// Gets the dialog result.
      /// </summary>
      /// <value>The dialog result.</value>
      public bool DialogResult { get; private set; }
    }

    #endregion Class: ChildWindowClosedEventArgs : EventArgs

    #region ExchangeData

    /// <summary>
    /// Occurs when exchange data is available.
    /// </summary>
    public event EventHandler<ExchangeDataAvailableEventArgs> ExchangeDataAvailable;

    #endregion ExchangeData

    #region ChildWindowClosedEvent

    /// <summary>
    /// Occurs when the child window has been closed.
    /// </summary>
    public event EventHandler<ChildWindowClosedEventArgs> ChildWindowClosed;

    #endregion ChildWindowClosedEvent

    #region PrivateData Property

    /// <summary>
    /// Backing field for per-type data that outlives an instance through ExchangeDataDictionary.
    /// </summary>
    private object _privateData;

    /// <summary>
   /// Gets or sets PrivateData.  This is written internally by the application.
   /// it is not a data exchange property.
   /// </summary>
    public object PrivateData
    {
      get
      {
        return this._privateData;
      }

      set
      {
        // Mirrors the value into the shared dictionary under the short type name, so the next
        // instance of the same type picks it up in its constructor. The != is a reference
        // comparison on object. The write only happens once the constructor has added the key, so
        // the first assignment on a brand-new type name never writes here.
        if (this._privateData != value && ExchangeDataDictionary.ContainsKey(this.GetType().Name))
        {
          ExchangeDataDictionary[this.GetType().Name] = value;
        }

        // The notification goes through object.Equals. A boxed value equal to the current one
        // raises nothing, even when the dictionary was written above.
        this.SetPropertyValue<object>(ref this._privateData, value, () => this.PrivateData);
      }
    }

    #endregion PrivateData Property

    #region ExchangeData Property

    /// <summary>
    /// Unlike PrivateData, this value is not stored in the shared dictionary, so it does not carry
    /// over to a new instance.
    /// </summary>
    private object _exchangeData;

    /// <summary>
   /// Gets or sets the ExchangeData. This serves as the method of passing key
   /// information to the UIContainer before navigation occurs, generally
   /// used when the information is not normally publicly visible.
   /// </summary>
    public object ExchangeData
    {
      get { return this._exchangeData; }

      set { this.SetPropertyValue<object>(ref this._exchangeData, value, () => this.ExchangeData); }
    }

    #endregion ExchangeData Property

    #region Callback Property

    /// <summary>
    /// Set by PassExchangeData together with ExchangeData. This class only stores the callback and
    /// never invokes it.
    /// </summary>
    private Action<ViewModelBase, object> _callback;

    /// <summary>
   /// Gets or sets the callback
   /// </summary>
    public Action<ViewModelBase, object> Callback
    {
      get
      {
        return this._callback;
      }

      set
      {
        this.SetPropertyValue<Action<ViewModelBase, object>>(ref this._callback, value, () => this.Callback);
      }
    }

    #endregion Callback Property

    #region IsDirty Property

    private bool _isDirty;

    /// <summary>
   /// Gets or sets a bool for IsDirty. 
   /// </summary>
   /// <value><c>true</c> if this state of this instance is dirty; otherwise, <c>false</c>.</value>
    public bool IsDirty
    {
      get
      {
        return this._isDirty;
      }

      set
      {
        this.SetPropertyValue<bool>(ref this._isDirty, value, () => this.IsDirty);
      }
    }

    #endregion IsDirty Property

    #region IsBusy Property

    /// <summary>
   /// Gets or Sets a bool for IsBusy. 
   /// </summary>
    private bool _isBusy;

    /// <summary>
   /// Gets or Sets a bool for IsBusy. 
   /// </summary>
   /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
    public bool IsBusy
    {
      get
      {
        return this._isBusy;
      }

      set
      {
        this.SetPropertyValue<bool>(ref this._isBusy, value, () => this.IsBusy);
      }
    }

    /// <summary>
   /// Gets a value opposite of IsBusy
   /// </summary>
   /// <value><c>true</c> if this instance is not busy; otherwise, <c>false</c>.</value>
    public bool IsNotBusy
    {
      get { return !this.IsBusy; }
    }

    #endregion IsBusy Property

    #region Notifier Property

    /// <summary>
   /// Gets the notifier.
   /// </summary>
   /// <value>The notifier.</value>
    public static Notifier Notifier { get; private set; }

    #endregion Notifier Property

    #region ExchangeDataDictionary Property

    /// <summary>
    /// Stores private data for those VM objects and are non-persisted
    /// because of the use of NavigatorMode.AutoSwap
    /// <see cref="ViewModelBase"/>
    /// </summary>
    public static Dictionary<string, object> ExchangeDataDictionary { get; private set; }

    #endregion

    #region Constructor

    /// <summary>
   /// Initializes a new instance of the <see cref="ViewModelBase"/> class.
   /// </summary>
    public ViewModelBase()
    {
      // Create the ExchangeDataDictionary, if not already present
      if (ExchangeDataDictionary == null)
      {
        // Created once and shared by every view model. It stays null until the first ViewModelBase
        // is constructed, so static readers before that see null.
        ExchangeDataDictionary = new Dictionary<string, object>();
      }

      // Create the Notifier if not already present
      if (Notifier == null)
      {
        // Created lazily and shared in the same way as the dictionary, so one Notifier serves all
        // view models.
        Notifier = new Notifier();
      }

      // Do an Exchange Data Dictionary check.
      if (ExchangeDataDictionary.ContainsKey(this.GetType().Name))
      {
        // An earlier instance with the same type name stored data under this key, so the new
        // instance starts with it. This runs in the base constructor, before any derived
        // constructor body could subscribe to PropertyChanged.
        this.PrivateData = ExchangeDataDictionary[this.GetType().Name];
      }
      else
      {
        this.PrivateData = null;
        // This is the first instance of this type name. The key is added with null so that later
        // PrivateData writes get mirrored. Types in different namespaces with the same short name
        // share this one entry.
        ExchangeDataDictionary.Add(this.GetType().Name, this.PrivateData);
      }
    }

    #endregion

    #region INotifyPropertyChanged Members
    /// <summary>
    /// Notifies listeners that a property value has changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Called when a property has changed and has used SetPropertyValue to set the value.
    /// </summary>
    /// <typeparam name="T">Type of the property</typeparam>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    /// <param name="expression">Payload</param>
    /// <returns>True if value has new, else false</returns>
    public bool SetPropertyValue<T>(ref T oldValue, T newValue, Expression<Func<T>> expression)
    {
      // Check for out of date pattern
      if (object.Equals(oldValue, default(T)) && object.Equals(newValue, default(T)) || object.Equals(oldValue, newValue))
      {
        // Returns false without assigning or notifying when the values match by object.Equals. For
        // reference types without an Equals override, that match is reference identity. Example:
        // setting IsBusy to true twice raises one notification.
        return false;
      }

      // Update value and notify the binding engine the new value is available
      oldValue = newValue;
      // The field is assigned first, so handlers that read the property get the new value.
      this.RaisePropertyChanged(expression);

      return true;
    }

    /// <summary>
    /// Call this method to notify the binding engine the property is available with this new value.
    /// </summary>
    /// <typeparam name="T">Type of the property</typeparam>
    /// <param name="propertyExpression">The property expression.</param>
    public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
    {
      // The expression must be a plain instance property access. Example: () => this.IsBusy yields
      // "IsBusy". Anything else throws before any notification is raised.
      string propertyName = ExtractPropertyName(propertyExpression);

      // Notify the binding engine that this property (propertyName) has a new value
      this.RaisePropertyChanged(propertyName);
    }

    private void RaisePropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
      {
        // Raised synchronously with this view model as the sender. The name matches the property
        // read by the expression.
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Extracts the name of the property.
    /// </summary>
    /// <typeparam name="T">Type of the property</typeparam>
    /// <param name="propertyExpression">The property expression.</param>
    /// <returns>The property Name in String Format</returns>
    private static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
    {
      if (propertyExpression == null)
      {
        throw new ArgumentNullException("propertyExpression");
      }

      // A lambda whose body needs a conversion has a Convert node here instead of a member access,
      // and it is rejected. Example: RaisePropertyChanged<object>(() => this.IsBusy).
      var memberExpression = propertyExpression.Body as MemberExpression;

      if (memberExpression == null)
      {
        throw new ArgumentException("not a member expression", "propertyExpression");
      }

      var property = memberExpression.Member as PropertyInfo;

      if (property == null)
      {
        throw new ArgumentException("not a property", "propertyExpression");
      }

      // Non-public getters are included, so properties with a private getter still pass the static
      // check.
      MethodInfo getMethod = property.GetGetMethod(true);

      if (getMethod.IsStatic)
      {
        throw new ArgumentException("can't be static", "propertyExpression");
      }

      // Only the name is returned. The property is not checked to belong to this type, so an
      // instance property of another object also passes.
      return memberExpression.Member.Name;
    }
    #endregion 

    #region IsInDesignTool Related

    /// <summary>
    /// Returns true if currently in design mode.
    /// </summary>
    public static bool IsInDesignTool
    {
      // Reads the Silverlight designer flag. It is true while a design tool hosts the view model,
      // and false at run time.
      get { return global::System.ComponentModel.DesignerProperties.IsInDesignTool; }
    }

    /// <summary>
    /// Returns true if currently in design mode.
    /// </summary>
    public bool IsInDesignToolNonStatic
    {
      // Instance wrapper, so XAML bindings, which resolve against instance properties, can reach
      // the static flag.
      get { return IsInDesignTool; }
    }

    #endregion

    #region LoadChildWindow
    /// <summary>
    /// LoadChildWindow context menu
    /// </summary>
    public event EventHandler<LoadChildWindowEventArgs> LoadChildWindow
    {
      add
      {
        // Delegate equality compares target and method. Subscribing the same handler twice
        // registers it once, and it runs once per raise.
        if (this._loadChildWindow == null || !this._loadChildWindow.GetInvocationList().Contains(value))
        {
          this._loadChildWindow += value;
        }
      }

      remove
      {
        this._loadChildWindow -= value;
      }
    }

    /// <summary>
    /// Raises the load child window.
    /// </summary>
    /// <param name="e">The <see cref="LoadChildWindowEventArgs"/> instance containing the event data.</param>
    public void RaiseLoadChildWindow(LoadChildWindowEventArgs e)
    {
      if (this._loadChildWindow != null)
      {
        // Handlers run synchronously, in subscription order, with this view model as the sender.
        this._loadChildWindow(this, e);
      }
    }

    /// <summary>
    /// Passes the exchange data.
    /// </summary>
    /// <param name="exchangeData">The exchange data.</param>
    /// <param name="callback">The callback.</param>
    /// <param name="parentVM">The parent VM.</param>
    public void PassExchangeData(object exchangeData, Action<ViewModelBase, object> callback, ViewModelBase parentVM)
    {
      // ExchangeData is set before the event, so handlers can also read it from the sender. Each
      // setter raises PropertyChanged only when its value changes.
      this.ExchangeData = exchangeData;
      this.Callback = callback;

      // Fire the ExchangeData event if there is subscribers.
      if (this.ExchangeDataAvailable != null)
      {
        // Raised synchronously on the calling thread. parentVM is passed through exactly as given.
        this.ExchangeDataAvailable(this, new ExchangeDataAvailableEventArgs(exchangeData, parentVM));
      }
    }

    /// <summary>
    /// Backing field for the custom accessors above. It is null while nobody is subscribed.
    /// </summary>
    private EventHandler<LoadChildWindowEventArgs> _loadChildWindow;

    /// <summary>
    /// Provides Data to the LoadChildWindow Event
    /// </summary>
    public class LoadChildWindowEventArgs : EventArgs
    {
      /// <summary>
      /// Gets the type of the view.
      /// </summary>
      /// <value>The type of the view.</value>
      public Type ViewType { get; private set; }

      /// <summary>
      /// Gets the data.
      /// </summary>
      /// <value>The data.</value>
      public object Data { get; private set; }

      /// <summary>
      /// Gets the callback.
      /// </summary>
      /// <value>The callback.</value>
      public Action<ViewModelBase, object> Callback { get; private set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="LoadChildWindowEventArgs"/> class.
      /// </summary>
      /// <param name="viewType">Type of the view, must be a subclass of type <see cref="ChildWindow"/></param>
      /// <param name="data">The data.</param>
      /// <param name="callback">The callback.</param>
      public LoadChildWindowEventArgs(Type viewType, object data, Action<ViewModelBase, object> callback)
      {
        // IsSubclassOf is false for the type itself. ChildWindow is therefore rejected, and only
        // types derived from it pass.
        if (!viewType.IsSubclassOf(typeof(ChildWindow)))
        {
          throw new ArgumentException("View not subclass of type ChildWindow");
        }

        this.ViewType = viewType;
        this.Data = data;
        this.Callback = callback;
      }
    }

    /// <summary>
    /// Raises the ChildWindow's close event
    /// </summary>
    /// <param name="dialogResult">if set to <c>true</c> [dialog result].</param>
    public void SendChildWindowClosed(bool dialogResult)
    {
      if (this.ChildWindowClosed != null)
      {
        // Only a bool reaches handlers; there is no way to report an undecided result.
        this.ChildWindowClosed(this, new ChildWindowClosedEventArgs(dialogResult));
      }
    }

    /// <summary>
    /// Backing field for CloseChildWindowView. It is null while nobody is subscribed.
    /// </summary>
    private EventHandler _closeChildWindowView;

    /// <summary>
    /// Tells the ChildWindowHost to close it's window
    /// </summary>
    public event EventHandler CloseChildWindowView
    {
      add
      {
        if (this._closeChildWindowView == null || !this._closeChildWindowView.GetInvocationList().Contains(value))
        {
          this._closeChildWindowView += value;
        }
      }

      remove
      {
        this._closeChildWindowView -= value;
      }
    }

    /// <summary>
    /// Raises the close the ChildWindow's view CloseChildWindowView event to tell the ContainerWindow to close the child window
    /// </summary>
    public void RaiseCloseChildWindowView()
    {
      if (this._closeChildWindowView != null)
      {
        // Raised with null EventArgs, so handlers must not dereference e.
        this._closeChildWindowView(this, null);
      }
    }

    #endregion

    #region Navigation events and methods

    /// <summary>
    /// Bubbles up to the NavigatorHost
    /// </summary>
    public event EventHandler NavigateAutoSwap;

    /// <summary>
    /// Raises the NavigateAutoSwap event to ask the NavigatorHost to swap view while maintaining the ViewModel
    /// </summary>
    public void RaiseNavigateAutoSwap()
    {
      if (this.NavigateAutoSwap != null)
      {
        // Raised with null EventArgs, so handlers must not dereference e.
        this.NavigateAutoSwap(this, null);
      }
    }

    /// <summary>
    /// Bubbles up to the ContainerWindow
    /// </summary>
    public event EventHandler<NavigateToViewEventArgs> NavigateToView;

    /// <summary>
    /// Provides Data to the NavigationToView Event (Navigation Events)
    /// </summary>
    public class NavigateToViewEventArgs : EventArgs
    {
      /// <summary>
      /// <see cref="Type"/> to internally navigate to, need to type this to
      /// the type of the container.
      /// </summary>
      /// <value>The navigate to view type.</value>
      public Type NavigateToViewType { get; private set; }

      /// <summary>
      /// Gets the animation mode.
      /// </summary>
      /// <value>The mode.</value>
      public AnimationMode Mode { get; private set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="NavigateToViewEventArgs"/> class.
      /// </summary>
      /// <param name="navigateToViewType">Type of the navigate to view.</param>
      /// <param name="mode">The mode, (aka animation).</param>
      public NavigateToViewEventArgs(Type navigateToViewType, AnimationMode mode)
      {
        this.NavigateToViewType = navigateToViewType;
        this.Mode = mode;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="NavigateToViewEventArgs"/> class.
      /// <para/>
      /// Allows you to not specify an <see cref="AnimationMode"/>.
      /// <para/>
      /// Does not break compatibility to the signature above, where you must still type what animation 
      /// you want to use (i.e. <see cref="AnimationMode.None"/> for none).
      /// </summary>
      /// <param name="navigateToViewType">Type of the navigate to view.</param>
      public NavigateToViewEventArgs(Type navigateToViewType)
      {
        this.NavigateToViewType = navigateToViewType;
        // Same result as passing AnimationMode.None to the other constructor.
        this.Mode = AnimationMode.None;
      }
    }

    /// <summary>
    /// Raises the NavigateToView event bubbling it up to the ContainerWindow
    /// </summary>
    /// <param name="e">The <see cref="NavigateToViewEventArgs"/> instance containing the event data.</param>
    public void RaiseNavigateToView(NavigateToViewEventArgs e)
    {
      if (this.NavigateToView != null)
      {
        // Handlers receive the view type and animation mode and run before this method returns.
        this.NavigateToView(this, e);
      }
    }

    /// <summary>
    /// Navigations the completed.
    /// </summary>
    /// <value>The navigation completed.</value>
    public event EventHandler<EventArgs> NavigationCompleted;

    /// <summary>
    /// Navigations the complete.
    /// </summary>
    /// <param name="exchangeData">The exchange data.</param>
    /// <param name="parentVM">The parent VM.</param>
    internal void NavigationComplete(object exchangeData, ViewModelBase parentVM)
    {
      this.ExchangeData = exchangeData;

      // Fire the ExchangeData event if there is subscribers.
      if (parentVM != this && this.ExchangeDataAvailable != null)
      {
        this.ExchangeDataAvailable(this, new ExchangeDataAvailableEventArgs(exchangeData, parentVM));
      }

      // Runs whether or not ExchangeDataAvailable fired above.
      if (parentVM.NavigationCompleted != null)
      {
        // Raises the parent's event, not this instance's, and passes a null sender. Handlers
        // therefore cannot use the sender to reach either view model.
        parentVM.NavigationCompleted(null, new EventArgs());
      }
    }

    /// <summary>
    /// Whenever a Navigator person subscribes to this event, it is
    /// a sign that the ViewModel just got loaded
    /// Can be used in Routed Command Test Part of the Code
    /// </summary>
    public event EventHandler NavigatorLoaded;

    /// <summary>
    /// Event is fired to Autoswapped ViewModels that the Navigator is now loading
    /// This is useful to have a switch event to allow for one routed command to execute
    /// some code, then if the person specifies a NavigatorLoaded delegate, returning false,
    /// will stop the execution of the command on that ViewModel thus allowing PageA and PageB
    /// to each share different executing routed commands that have the same actions.
    /// </summary>
    internal void NavigatorLoad()
    {
      if (this.NavigatorLoaded != null)
      {
        // Unlike the auto-swap and close requests, this passes a fresh EventArgs, with this view
        // model as the sender.
        this.NavigatorLoaded(this, new EventArgs());
      }
    }

    #endregion Navigation events and methods

    #region MsgBox Event

    /// <summary>
    /// ViewModel wants to show a MessageBox, to show show a view this is bubbled up
    /// to the ContainerWindow first.
    /// </summary>
    private EventHandler<ShowMsgBoxEventArgs> _showMsgBox;

    /// <summary>
    /// ViewModel wants to show a MessageBox, to show show a view this is bubbled up
    /// to the ContainerWindow first.
    /// </summary>
    public event EventHandler<ShowMsgBoxEventArgs> ShowMsgBox
    {
      add
      {
        // Same de-duplication as LoadChildWindow: a handler already in the invocation list is not
        // added again.
        if (this._showMsgBox == null || !this._showMsgBox.GetInvocationList().Contains(value))
        {
          this._showMsgBox += value;
        }
      }
      remove
      {
        this._showMsgBox -= value;
      }
    }

    /// <summary>
    /// Provides Data to the MsgBox Event
    /// </summary>
    public class ShowMsgBoxEventArgs : EventArgs
    {
      /// <summary>
      /// Gets the content.
      /// </summary>
      /// <value>The content.</value>
      public String Content { get; private set; }
      
      /// <summary>
      /// Gets the caption.
      /// </summary>
      /// <value>The caption.</value>
      public String Caption { get; private set; }

      /// <summary>
      /// Gets the button.
      /// </summary>
      /// <value>The button.</value>
      public MessageBoxButton Button { get; private set; }
      
      /// <summary>
      /// Gets the callback.
      /// </summary>
      /// <value>The callback.</value>
      public Action<MessageBoxResult> Callback { get; private set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="ShowMsgBoxEventArgs"/> class.
      /// </summary>
      /// <param name="content">The content.</param>
      /// <param name="caption">The caption.</param>
      /// <param name="button">The button.</param>
      /// <param name="callback">The callback.</param>
      public ShowMsgBoxEventArgs(String content, String caption, MessageBoxButton button = MessageBoxButton.OK, Action<MessageBoxResult> callback = null)
      {
        // Button defaults to OK and the callback to null, so handlers must allow for a missing
        // callback.
        this.Content = content; this.Caption = caption; this.Button = button; this.Callback = callback;
      }
    }

    /// <summary>
    /// Invokes the MsgBox
    /// </summary>
    /// <param name="e">The <see cref="ShowMsgBoxEventArgs"/> instance containing the event data.</param>
    public void RaiseShowMsgBox(ShowMsgBoxEventArgs e) { if (this._showMsgBox != null) { this._showMsgBox(this, e); } }
    #endregion

    #region MessageWindow Event
    
    /// <summary>
    /// ViewModel wants to show a MessageWindow, to show show a view this is bubbled up
    /// to the ContainerWindow first.
    /// </summary>
    private EventHandler<ShowMessageWindowEventArgs> _showMessageWindow;

    /// <summary>
    /// ViewModel wants to show a MessageWindow, to show show a view this is bubbled up
    /// to the ContainerWindow first.
    /// </summary>
    public event EventHandler<ShowMessageWindowEventArgs> ShowMessageWindow
    {
      add
      {
        // A handler already subscribed is ignored, so one request never opens two message windows
        // through the same handler.
        if (this._showMessageWindow == null || !this._showMessageWindow.GetInvocationList().Contains(value))
        {
          this._showMessageWindow += value;
        }
      }
      remove
      {
        this._showMessageWindow -= value;
      }
    }

    /// <summary>
    /// Provides Data to the MessageWindow Event
    /// </summary>
    public class ShowMessageWindowEventArgs : EventArgs
    {
      /// <summary>
      /// Gets the message.
      /// </summary>
      /// <value>The content.</value>
      public String Message { get; private set; }

      /// <summary>
      /// Gets the caption.
      /// </summary>
      /// <value>The caption.</value>
      public String Caption { get; private set; }

      /// <summary>
      /// Gets the button.
      /// </summary>
      /// <value>The button.</value>
      public IList<MessageWindowButton> Buttons { get; private set; }

      /// <summary>
      /// Gets the callback.
      /// </summary>
      /// <value>The callback.</value>
      public Action<Object> Callback { get; private set; }

      /// <summary>
      /// Gets the message window style.
      /// </summary>
      /// <value>The message window style.</value>
      public Style MessageWindowStyle { get; private set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="ShowMessageWindowEventArgs"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="caption">The caption.</param>
      /// <param name="buttons">The buttons.</param>
      /// <param name="callback">The callback.</param>
      public ShowMessageWindowEventArgs(String message, String caption, IList<MessageWindowButton> buttons = null, Action<Object> callback = null, Style messageWindowStyle = null) { this.Message = message; this.Caption = caption; this.Buttons = buttons; this.Callback = callback; this.MessageWindowStyle = messageWindowStyle; }
    }

    /// <summary>
    /// Invokes the MessageWindow
    /// </summary>
    /// <param name="e">The <see cref="ShowMessageWindowEventArgs"/> instance containing the event data.</param>
    public void RaiseShowMessageWindow(ShowMessageWindowEventArgs e) { if (this._showMessageWindow != null) { this._showMessageWindow(this, e); } }
    #endregion

    #region OpenFileDialog Event

    /// <summary>
    /// ViewModel wants to show a OpenFileDialog to ask user to open files.
    /// to show show a view this is bubbled up to the ContainerWindow first.
    /// </summary>
    private EventHandler<OpenFileDialogEventArgs> _openFileDialog;

    /// <summary>
    /// ViewModel wants to show a OpenFileDialog to ask user to open files, 
    /// to show show a view this is bubbled up to the ContainerWindow first.
    /// </summary>
    public event EventHandler<OpenFileDialogEventArgs> OpenFileDialog
    {
      add
      {
        // Duplicate subscriptions of the same handler are dropped, so each raise reaches it once.
        if (this._openFileDialog == null || !this._openFileDialog.GetInvocationList().Contains(value))
        {
          this._openFileDialog += value;
        }
      }

      remove
      {
        this._openFileDialog -= value;
      }
    }

    /// <summary>
    /// Provides Data to the OpenFileDialog Event
    /// </summary>
    public class OpenFileDialogEventArgs : EventArgs
    {
      /// <summary>
      /// Allows you to specify the type of files to filter in the open dialog.
      /// For example "Bitmap Files (*.bmp)|*.bmp|Gif Image Files (*.gif)|*.gif|All Files (*.*)|*.*"
      /// </summary>
      /// <value>The filter.</value>
      public string Filter { get; private set; }

      /// <summary>
      /// Gets or sets the index of the filter.
      /// </summary>
      /// <value>The index of the filter.</value>
      public int FilterIndex { get; private set; }

      /// <summary>
      /// Gets a value indicating whether user is allowed to select multiple file.
      /// </summary>
      /// <value><c>true</c> if multiselect; otherwise, <c>false</c>.</value>
      public bool Multiselect { get; private set; }

      /// <summary>
      /// Gets the callback.
      /// </summary>
      /// <value>The callback.</value>
      public Action<IEnumerable<FileInfo>> Callback { get; private set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="OpenFileDialogEventArgs"/> class.
      /// </summary>
      /// <param name="filter">The filter.</param>
      /// <param name="filterIndex">Index of the filter.</param>
      /// <param name="multiselect">if set to <c>true</c> [multiselect].</param>
      /// <param name="callback">The callback.</param>
      public OpenFileDialogEventArgs(string filter, int filterIndex, bool multiselect, Action<IEnumerable<FileInfo>> callback = null)
      {
        this.Filter = filter;
        this.FilterIndex = filterIndex;
        this.Multiselect = multiselect;
        // The callback defaults to null, so handlers must check it before reporting the chosen
        // files.
        this.Callback = callback;
      }
    }

    /// <summary>
    /// Invokes the OpenFileDialog
    /// </summary>
    /// <param name="e">The <see cref="OpenFileDialogEventArgs"/> instance containing the event data.</param>
    public void RaiseOpenFileDialog(OpenFileDialogEventArgs e) { if (this._openFileDialog != null) { this._openFileDialog(this, e); } }

    #endregion
  }
}
