namespace Game.PartnerMount
{
    /// <summary>
    /// The data context of the partners window (PartnersWindow). It knows its window; nothing in
    /// the code binds more to it.
    /// </summary>
    internal class PartnerMountView : global::Dependency.ViewModelBase
    {
        private readonly Partners.PartnersWindow window;

        public PartnerMountView(Partners.PartnersWindow window)
        {
            this.window = window;
        }
    }
}
