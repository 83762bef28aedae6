namespace Intuit.FenriVex.RecommendationsLib.Consumer
{
    using System;

    /// <summary>
    /// Defines a basic recommendation model
    /// </summary>
    public class Recommendation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Recommendation"/> class.
        /// </summary>
        protected Recommendation()
        {
        }

        /// <summary>
        /// Gets a unique identifier for this recommendation
        /// </summary>
        public string Id
        {
            // Setters are protected, so only a derived type can fill these values; a bare instance
            // cannot be built outside this hierarchy since the constructor is protected too.
            get;
            protected set;
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        public string Action
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the recommendation content.
        /// </summary>
        public string Content
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the creative.
        /// </summary>
        public string Creative
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the URI of recommendation image.
        /// </summary>
        public string ImagePath
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the prodcut.
        /// </summary>
        public string Product
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        public string ToolTip
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the score.
        /// </summary>
        public float Score
        {
            // Zero when a derived type never sets it, as float defaults to 0.
            get;
            protected set;
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public string Position
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Recommendation"/> is takeover.
        /// </summary>
        public bool Takeover
        {
            // False unless a derived type sets it.
            get;
            protected set;
        }

        /// <summary>
        /// Gets the visibility.
        /// </summary>
        public string Visibility
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the feedback URI.
        /// </summary>
        public Uri FeedbackUri
        {
            // Null unless a derived type sets it; other string members likewise default to null,
            // so consumers should expect unset values.
            get;
            protected set;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key
        {
            get;
            protected set;
        }
      
        /// <summary>
        /// Called when the recommendation is clicked. Implementations are expected to override 
        /// and provide any additional behavior as warranted.
        /// </summary>
        public virtual void OnClick()
        {
        }
    }
}
