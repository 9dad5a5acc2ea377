/*
 * Stores and reads this object's text fields through string keys, with each key's text coming from
 * StringTable. ToStringX writes a field chosen by its key. ToString reads a field back through
 * ResolveValue, which gives a fallback when the field is null. IsEnabled checks a keyword against
 * a fixed set of three. Keys are compared with ordinal string equality, so a key must match
 * exactly, including case. The key chains in the writer and the reader must be kept in step by
 * hand whenever a field is added or renamed.
 */
#nullable disable
// ReSharper disable All
using App.Localization;
using QuanoDex;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 8618
#pragma warning disable 9113
#pragma warning disable 1591

namespace QuanoDex
{
    public partial class DormetroStone : IDormetroStone
    {
        /// <summary>
        /// DynamicDependency tells the trimmer to keep every member of DormetroStone whenever this
        /// method is kept, so members reached only by key are not removed.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(global::QuanoDex.DormetroStone))]
        public void ToStringX(string index, string newValue)
        {
            // Branches are tested in order and the first match wins. If two table entries ever
            // held the same text, the later branch could not be reached. A key that matches no
            // branch falls through the end, so nothing is changed and no error is raised.
            if (index == StringTable.GetString11862() ||
                index == StringTable.GetString11864())
            {
                primaryText = newValue;
                return;
            }
            if (index == StringTable.GetString11866() ||
                index == StringTable.GetString11868())
            {
                altText = newValue;
                return;
            }
            if (index == StringTable.GetString11863() ||
                index == StringTable.GetString11869())
            {
                bodyText = newValue;
                return;
            }
            if (index == StringTable.GetString11865() ||
                index == StringTable.GetString11871())
            {
                bodyLabel = newValue;
                return;
            }
            if (index == StringTable.GetString11873() ||
                index == StringTable.GetString11875())
            {
                colorCode = newValue;
                return;
            }
            if (index == StringTable.GetString11872() ||
                index == StringTable.GetString11877())
            {
                colorName = newValue;
                return;
            }
            if (index == StringTable.GetString11867() ||
                index == StringTable.GetString11879())
            {
                detailText = newValue;
                return;
            }
            if (index == StringTable.GetString11881() ||
                index == StringTable.GetString11882())
            {
                detailLabel = newValue;
                return;
            }
            if (index == StringTable.GetString11883() ||
                index == StringTable.GetString11884())
            {
                errorText = newValue;
                return;
            }
            // From here on, several fields accept only a single key instead of a pair.
            if (index == StringTable.GetString11886())
            {
                errorLabel = newValue;
                return;
            }
            if (index == StringTable.GetString11887())
            {
                footerText = newValue;
                return;
            }
            if (index == StringTable.GetString11876())
            {
                footerLabel = newValue;
                return;
            }
            // For groupName, the first key of the pair is the one ResolveValue reads back. For
            // most other pairs it is the second key. This matters when changing which key a caller
            // uses.
            if (index == StringTable.GetString11880() ||
                index == StringTable.GetString11888())
            {
                groupName = newValue;
                return;
            }
            if (index == StringTable.GetString11878())
            {
                groupLabel = newValue;
                return;
            }
            if (index == StringTable.GetString11889())
            {
                headerText = newValue;
                return;
            }
            if (index == StringTable.GetString11874())
            {
                headerLabel = newValue;
                return;
            }
            if (index == StringTable.GetString11890())
            {
                infoText = newValue;
                return;
            }
            if (index == StringTable.GetString11885())
            {
                infoLabel = newValue;
                return;
            }
            // The jumpText pair also reads back through its first key. The jumpLabel pair below
            // reads back through its second.
            if (index == StringTable.GetString11870() ||
                index == StringTable.GetString11891())
            {
                jumpText = newValue;
                return;
            }
            if (index == StringTable.GetString11892() ||
                index == StringTable.GetString11893())
            {
                jumpLabel = newValue;
                return;
            }
        }

        /// <summary>
        /// This is an overload taking a key, not an override of object.ToString(). It passes the
        /// key straight to ResolveValue, so it keeps that method's fallback and exception
        /// behaviour.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(global::QuanoDex.DormetroStone))]
        public string ToString(string index) => ResolveValue(index);

        /// <summary>
        /// This is a read-side counterpart to ToStringX that checks a single key per field. For
        /// example, primaryText can be set with either of two keys but is read here only through
        /// the second one. Reading with the first key falls through this chain to the exception.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(global::QuanoDex.DormetroStone))]
        private string ResolveValue(string key)
        {
            // The null-coalescing operator returns the stored text when it is set. When the field
            // is still null, it returns a default entry that belongs to this field alone.
            if (key == StringTable.GetString11864())
                return primaryText ?? StringTable.GetString11902();

            if (key == StringTable.GetString11868())
                return altText ?? StringTable.GetString11903();

            if (key == StringTable.GetString11869())
                return bodyText ?? StringTable.GetString11904();

            if (key == StringTable.GetString11871())
                return bodyLabel ?? StringTable.GetString11905();

            if (key == StringTable.GetString11875())
                return colorCode ?? StringTable.GetString11906();

            if (key == StringTable.GetString11877())
                return colorName ?? StringTable.GetString11908();

            if (key == StringTable.GetString11879())
                return detailText ?? StringTable.GetString11907();

            if (key == StringTable.GetString11882())
                return detailLabel ?? StringTable.GetString11909();

            if (key == StringTable.GetString11884())
                return errorText ?? StringTable.GetString11910();

            if (key == StringTable.GetString11886())
                return errorLabel ?? StringTable.GetString11911();

            if (key == StringTable.GetString11887())
                return footerText ?? StringTable.GetString11912();

            if (key == StringTable.GetString11876())
                return footerLabel ?? StringTable.GetString11913();

            // groupName is read through the key that comes first in ToStringX's pair.
            if (key == StringTable.GetString11880())
                return groupName ?? StringTable.GetString11914();

            if (key == StringTable.GetString11878())
                return groupLabel ?? StringTable.GetString11915();

            if (key == StringTable.GetString11889())
                return headerText ?? StringTable.GetString11916();

            if (key == StringTable.GetString11874())
                return headerLabel ?? StringTable.GetString11917();

            if (key == StringTable.GetString11890())
                return infoText ?? StringTable.GetString11918();

            if (key == StringTable.GetString11885())
                return infoLabel ?? StringTable.GetString11919();

            // jumpText is also read through its first setter key.
            if (key == StringTable.GetString11870())
                return jumpText ?? StringTable.GetString11920();

            if (key == StringTable.GetString11893())
                return jumpLabel ?? StringTable.GetString11921();

            // This key and the seven after it are not backed by any field and always return a
            // fixed table entry. Three of them, this one and the last two, return the same entry.
            if (key == StringTable.GetString11894())
                return StringTable.GetString11927();

            if (key == StringTable.GetString11895())
                return StringTable.GetString11922();

            if (key == StringTable.GetString11896())
                return StringTable.GetString11923();

            if (key == StringTable.GetString11897())
                return StringTable.GetString11924();

            if (key == StringTable.GetString11898())
                return StringTable.GetString11925();

            if (key == StringTable.GetString11899())
                return StringTable.GetString11926();

            if (key == StringTable.GetString11900())
                return StringTable.GetString11927();

            if (key == StringTable.GetString11901())
                return StringTable.GetString11927();

            // Any key that matches no branch throws ArgumentOutOfRangeException, carrying the
            // offending key as the actual value. This is unlike ToStringX, which ignores unknown
            // keys without an error.
            throw new System.ArgumentOutOfRangeException(StringTable.GetString6280(), key, null);
        }

        /// <summary>
        /// Returns true only for three exact keywords and false for anything else. It reads no
        /// instance state, so the result does not depend on what has been set through ToStringX.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(global::QuanoDex.DormetroStone))]
        public bool IsEnabled(string keyword) =>
            keyword == StringTable.GetString11928() ||
            keyword == StringTable.GetString11929() ||
            keyword == StringTable.GetString11930();
    }
}
