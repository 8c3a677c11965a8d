using System.Runtime.CompilerServices;

// C1.Win.Touch (internal to this assembly) is the touch layer of the FlexViewer's DirectX toolkit (065) too.
[assembly: InternalsVisibleTo("C1.Win.FlexViewer")]
