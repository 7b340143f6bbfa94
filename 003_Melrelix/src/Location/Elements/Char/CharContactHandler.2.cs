namespace Melrelix.Location.Elements.Char
{
    /// <summary>
    /// Base contact handler bound to one character's physics tag.
    /// </summary>
    class CharContactHandler : ActorContactHandler
    {
        protected CharEntity charEntity;

        public CharContactHandler(CharEntity entity, string contactTag) : base(entity, entity.tag, contactTag)
        {
            charEntity = entity;
        }
    }
}
