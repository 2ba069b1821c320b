namespace Evtetix.Cvb.Forms.Components
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;
    using Evtetix.Cvb.Driver;
    using Evtetix.Cvb.Extensions;

    /// <summary>
    /// Handles <see cref="Stream"/> instances via a broadcasting mechanism and prepares
    /// their propagation on a <see cref="UserControl"/> instance.
    /// </summary>
    public class StreamHandler : Component
    {
        /// <summary>
        /// Non-null exactly while a subscription is active; Stream and LoopIndexedStreams refuse
        /// changes during that time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDisposable _unsubscriber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SynchronizationContext UIContext = SynchronizationContext.Current;
        private bool _loopIndexedStreams = true;
        private Stream _stream;
        private IContainer components;

        /// <summary>
        /// Creates a new instance of the <see cref="StreamHandler"/>.
        /// </summary>
        public StreamHandler()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StreamHandler"/>.
        /// </summary>
        /// <param name="container">The parent <see cref="IContainer"/>.</param>
        public StreamHandler(IContainer container)
        {
            // Adding to the designer container lets it dispose this component along with the form.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stopping first ends the subscription, so no image or error arrives while the
                // component is being torn down.
                Stop();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets a flag to loop <see cref="IndexedStream"/>. The default it to loop.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("IndexedStreams are looped until manually stopped.")]
        public bool LoopIndexedStreams
        {
            get
            {
                return _loopIndexedStreams;
            }
            set
            {
                if (_loopIndexedStreams != value)
                {
                    // The flag is applied to the stream only in Start, so changing it while active
                    // would have no effect and is rejected.
                    if (_unsubscriber != null)
                    {
                        throw new InvalidOperationException("Handle is currently active and cannot be configured");
                    }
                    _loopIndexedStreams = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Stream"/> instance to handle.
        /// </summary>
        [Browsable(false)]
        public Stream Stream
        {
            get
            {
                return _stream;
            }
            set
            {
                if (value != _stream)
                {
                    if (_unsubscriber != null)
                    {
                        throw new InvalidOperationException("Stream cannot be reset while active");
                    }
                    _stream = value;
                }
            }
        }

        /// <summary>
        /// Starts the stream handling.
        /// </summary>
        public void Start()
        {
            if (_stream == null)
            {
                throw new InvalidOperationException("No stream associated to start");
            }
            if (_unsubscriber != null)
            {
                throw new InvalidOperationException("Handle is currently active and cannot be started");
            }
            // Copied onto the indexed stream just before subscribing, so the setting in force at
            // Start is the one used.
            if (Stream is IndexedStream)
            {
                ((IndexedStream)Stream).LoopObservers = LoopIndexedStreams;
            }
            // The observer routes every callback through ContextSendMessage, so handlers run on
            // the UI context and the stream's thread waits for them, for an async handler until
            // it first awaits.
            _unsubscriber = Stream.Subscribe(new Observer(this, ContextSendMessage));
        }

        private void ContextSendMessage(Action action)
        {
            // The caller blocks until the UI context has run the action, so this must not be
            // called on the thread that owns UIContext.
            var sync = new object();
            var isDone = false;
            Exception error = null;
            UIContext.Post(_ =>
            {
                // A handler exception is caught on the UI thread and rethrown on the calling
                // thread instead of reaching the UI message loop.
                try { action(); } catch (Exception e) { error = e; }
                lock (sync)
                {
                    isDone = true;
                    Monitor.Pulse(sync);
                }
            }, null);
            // isDone is checked under the lock, so a pulse sent before the wait starts is not
            // lost, and a spurious wake-up loops back.
            lock (sync)
                while (!isDone)
                    Monitor.Wait(sync);
            if (error != null)
                throw error;
        }

        /// <summary>
        /// Stops the stream handling.
        /// </summary>
        public void Stop()
        {
            if (_unsubscriber != null)
            {
                // Setting the field to null lets Stop run repeatedly and allows Start again
                // afterwards.
                _unsubscriber.Dispose();
                _unsubscriber = null;
            }
        }

        /// <summary>
        /// Occurs if an error occurred when accessing the <see cref="Stream"/>.
        /// </summary>
        [Category("Asynchronous")]
        [Description("An error has occurred while the acquisition is running.")]
        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>
        /// Called when an <see cref="Exception"/> error is delivered.
        /// </summary>
        /// <param name="exception">The error <see cref="Exception"/>.</param>
        protected virtual void OnError(Exception exception)
        {
            Error?.Invoke(this, new ErrorEventArgs(exception));
        }

        /// <summary>
        /// Occurs if an error occurred when accessing the <see cref="Stream"/> (async processing).
        /// </summary>
        [Category("Asynchronous")]
        [Description("An error has occurred while the acquisition is running (async processing).")]
        public event Func<object, ErrorEventArgs, System.Threading.Tasks.Task> ErrorAsync;

        /// <summary>
        /// Called when an <see cref="Exception"/> error is delivered (async processing).
        /// </summary>
        /// <param name="exception">The error <see cref="Exception"/>.</param>
        protected virtual void OnErrorAsync(Exception exception)
        {
            // Returns once the first async handler awaits; InvokeAsync then starts each further
            // handler on this context when the previous one's task has finished.
            ErrorAsync?.InvokeAsync(this, new ErrorEventArgs(exception));
        }

        /// <summary>
        /// Occurs when a new <see cref="StreamImage"/> is availble.
        /// </summary>
        [Category("Asynchronous")]
        [Description("A new image has been delivered by a Device Stream.")]
        public event EventHandler<ImageEventArgs> NewImage;

        /// <summary>
        /// Called when a <see cref="StreamImage"/> has been delivered.
        /// </summary>
        /// <param name="image">The <see cref="StreamImage"/> instance.</param>
        protected virtual void OnNewImage(StreamImage image)
        {
            NewImage?.Invoke(this, new ImageEventArgs(image));
        }

        /// <summary>
        /// Occurs when a new <see cref="StreamImage"/> is availble (async processing).
        /// </summary>
        [Category("Asynchronous")]
        [Description("A new image has been delivered by a Device Stream (async processing).")]
        public event Func<object, ImageEventArgs, System.Threading.Tasks.Task> NewImageAsync;

        /// <summary>
        /// Called when a <see cref="StreamImage"/> has has been delivered (async processing).
        /// </summary>
        /// <param name="image">The <see cref="StreamImage"/> instance.</param>
        protected virtual void OnNewImageAsync(StreamImage image)
        {
            NewImageAsync?.InvokeAsync(this, new ImageEventArgs(image));
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion

        /// <summary>
        /// Provides access to the image stream delivery mechanism (IObserver).
        /// </summary>
        private class Observer : System.IObserver<StreamImage>
        {
            readonly StreamHandler Parent;
            readonly Action<Action> SendMessage;

            public Observer(StreamHandler parent, Action<Action> sendMessage)
            {
                Parent = parent;
                SendMessage = sendMessage;
            }

            #region IObserver implementation

            public void OnCompleted()
            {
                // Completion of the stream ends the subscription from the observer side, as Stop
                // does, so the handler is inactive afterwards. It runs on the UI context, so it
                // cannot race a Stop there, nor come before Start has stored the subscription.
                SendMessage(() => Parent.Stop());
            }

            public void OnError(Exception error)
            {
                // Sync handlers run before async ones; if a sync handler throws, the async error
                // event is not raised for this error.
                SendMessage(() => Parent.OnError(error));
                SendMessage(() => Parent.OnErrorAsync(error));
            }

            public void OnNext(StreamImage value)
            {
                // Each image takes two blocking round trips to the UI thread; an exception in
                // NewImage skips NewImageAsync for that image.
                SendMessage(() => Parent.OnNewImage(value));
                SendMessage(() => Parent.OnNewImageAsync(value));
            }

            #endregion
        }
    }


    /// <summary>
    /// Class for handling exceptions occurring during acquisition.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEventArgs"/> class.
        /// </summary>
        /// <param name="exception"><see cref="Exception"/> occurring.</param>
        public ErrorEventArgs(Exception exception)
        {
            Error = exception;
        }

        /// <summary>
        /// Gets <see cref="Exception"/> occurring.
        /// </summary>
        public Exception Error { get; private set; }
    }

    /// <summary>
    /// Class for dealing with a grabbed image.
    /// </summary>
    public class ImageEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageEventArgs"/> class.
        /// </summary>
        /// <param name="image">Stream image.</param>
        public ImageEventArgs(StreamImage image)
        {
            Image = image;
        }

        /// <summary>
        /// Gets or sets a value indicating the grabbed image.
        /// </summary>
        public StreamImage Image { get; private set; }
    }
}
