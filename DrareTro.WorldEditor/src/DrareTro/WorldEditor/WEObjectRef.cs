namespace DrareTro.WorldEditor
{
    // Runtime class just used to keep a reference to the Object and Object Container
    internal class WEObjectRef
    {
        internal bool IsGroup { get { return ObjectRef.IsGroup; } }

        internal WEObject ObjectRef { get; set; }

        internal IWEContainer ContainerRef { get; set; }

        internal string ComparableStringRepresentation { get; set; }

        internal WEObjectRef(WEObject objectRef, IWEContainer containerRef)
        {
            ObjectRef = objectRef;
            ContainerRef = containerRef;
        }
    }
}
