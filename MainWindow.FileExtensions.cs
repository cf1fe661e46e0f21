/*
 * MainWindow.MapFileExtension takes an extension string by ref, normalises it in place and returns
 * a label that belongs to one output format. The value of selectedIndex picks one of eight lookup
 * sets. Each set runs two if/else-if chains in a fixed order. The first chain rewrites the ref
 * argument to a shared standard string when the argument ends with one of that set's labels. The
 * second chain lower-cases the current value and matches it against the standard strings to pick
 * the label to return. All text comes from ResourceStrings.GetString by integer id, and the method
 * writes nothing except the ref argument.
 */
using System.Windows.Forms;
using MailAuth;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
		/// <summary>
		/// Returns string.Empty when selectedIndex is outside 1 to 8, and in that case extension is
		/// not read or changed. Because extension is passed by ref, the caller sees any rewrite.
		/// The whole value is replaced by the standard string, not just its matching suffix, so a
		/// full file name that ends in a label comes back as the bare standard string. A null
		/// extension throws NullReferenceException from EndsWith whenever the index is 1 to 8.
		/// </summary>
		private string MapFileExtension(ref string extension)
        {
            // Stays empty when no test in the chosen set's second chain matches, so callers must
            // treat an empty result as "no label for this format" rather than as a valid label.
            string result = string.Empty;

            // Only one branch runs per call, and every branch follows the same two-chain pattern
            // with nine rules each. Supporting another format means adding a full pair of chains
            // under a new index; nothing shares code between branches.
            if (selectedIndex == 1)
            {
                // This first pass is case-sensitive, and the first match wins. Tests run top to
                // bottom and stop at the first label the value ends with, so if one label were a
                // suffix of another, the earlier rule would take it and reordering rules would
                // change the outcome. If no label matches, extension is left as the caller passed
                // it, and the second pass sees the original text.
                if (extension.EndsWith(ResourceStrings.GetString(29613))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(29648))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(29669))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(29692))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(29711))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(29755))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(29742))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(30669))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(30680))) { extension = ResourceStrings.GetString(26195); }

                // The second pass lowers the value with the current culture but compares it with
                // each id's text as stored, unlowered. A test therefore fires only where the
                // lowered value ends with that exact stored text. Example: an input ending in
                // GetString(29648) is rewritten above to GetString(8564), matches the second test
                // here, and returns GetString(29648), so a recognised label comes back as itself.
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(29613); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(29648); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(29669); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(29692); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(29711); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(29755); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(29742); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(30669); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(30680); }
            }
            else if (selectedIndex == 2)
            {
                // Same pattern as index 1 with this format's own nine label ids. The
                // standard-string ids written back (28725, 8564, 28752, 28765, 28778, 25954,
                // 26108, 26184, 26195) are identical in every branch, so only the label side of
                // the mapping depends on the format.
                if (extension.EndsWith(ResourceStrings.GetString(29786))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(29823))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(29860))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(29887))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(30697))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(29929))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(29908))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(30730))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(30743))) { extension = ResourceStrings.GetString(26195); }

                // For this index every label tested in the first pass is also the label returned
                // for the same standard string, so a matched input round-trips. For example,
                // GetString(29860) becomes GetString(28752) and then returns GetString(29860).
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(29786); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(29823); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(29860); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(29887); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(30697); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(29929); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(29908); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(30730); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(30743); }
            }
            else if (selectedIndex == 3)
            {
                // Here the first and fifth rules test ids 30754 and 30789. The lookup below
                // returns 29946 and 30046 for those same standard strings. An input ending in
                // GetString(30754) is therefore rewritten to GetString(28725) but reported as
                // GetString(29946); the other seven labels in this set round-trip unchanged.
                if (extension.EndsWith(ResourceStrings.GetString(30754))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(29983))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(30006))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(30029))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(30789))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(30100))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(30083))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(30824))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(30841))) { extension = ResourceStrings.GetString(26195); }

                // Ids 29946 and 30046 appear only in this chain, never in the rewrite chain above.
                // An input ending in either of them is left unchanged and produces a result only
                // if it also ends with a standard string; otherwise the method returns empty.
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(29946); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(29983); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(30006); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(30029); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(30046); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(30100); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(30083); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(30824); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(30841); }
            }
            else if (selectedIndex == 4)
            {
                // Some label ids are shared across formats. Id 30247 labels the 26108 standard
                // string both here and for index 7, so editing the resource behind that id changes
                // both formats at once.
                if (extension.EndsWith(ResourceStrings.GetString(30117))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(30158))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(30195))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(30230))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(30856))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(30268))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(30247))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(30893))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(30906))) { extension = ResourceStrings.GetString(26195); }

                // The return chain for this index mirrors the rewrite chain above id for id, so
                // each of its nine labels maps back to itself after normalisation. As in every
                // set, the fifth test folds 28799 into the same label as 28778.
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(30117); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(30158); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(30195); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(30230); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(30856); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(30268); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(30247); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(30893); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(30906); }
            }
            else if (selectedIndex == 5)
            {
                // Index 5 borrows two labels from other sets. Id 30083 labels the 26108 standard
                // string here and for indexes 3 and 6, and id 30349 labels 25954 here and for
                // index 6. Any change to those resources affects all of those formats.
                if (extension.EndsWith(ResourceStrings.GetString(30287))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(30310))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(30323))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(30336))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(30917))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(30349))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(30083))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(30932))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(30951))) { extension = ResourceStrings.GetString(26195); }

                // The chains are if/else-if, so at most one assignment to result happens per call.
                // Example: a value ending in GetString(30310) is rewritten to GetString(8564)
                // above and then returns GetString(30310).
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(30287); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(30310); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(30323); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(30336); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(30917); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(30349); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(30083); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(30932); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(30951); }
            }
            else if (selectedIndex == 6)
            {
                // Index 6 has its own ids for seven rules, but its sixth and seventh rules reuse
                // 30349 and 30083 from index 5. For those two labels, formats 5 and 6 normalise to
                // the same standard strings and return the same labels.
                if (extension.EndsWith(ResourceStrings.GetString(30368))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(30405))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(30420))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(30433))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(30976))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(30349))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(30083))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(31009))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(31026))) { extension = ResourceStrings.GetString(26195); }

                // A caller value that ends in none of this set's labels and in no standard string
                // falls through all nine tests. Result then stays empty, and extension keeps the
                // caller's original text because nothing above assigned it.
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(30368); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(30405); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(30420); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(30433); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(30976); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(30349); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(30083); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(31009); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(31026); }
            }
            else if (selectedIndex == 7)
            {
                // Index 7 reuses id 30247 from index 4 for the 26108 standard string; its other
                // eight label ids (30444, 30459, 30490, 30521, 31041, 30532, 31068, 31085) appear
                // only in this set.
                if (extension.EndsWith(ResourceStrings.GetString(30444))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(30459))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(30490))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(30521))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(31041))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(30532))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(30247))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(31068))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(31085))) { extension = ResourceStrings.GetString(26195); }

                // The return chain mirrors the rewrite chain for this index. Example: a value
                // ending in GetString(31041) is written back as GetString(28778), then hits the
                // fifth test and returns GetString(31041).
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(30444); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(30459); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(30490); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(30521); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(31041); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(30532); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(30247); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(31068); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(31085); }
            }
            else if (selectedIndex == 8)
            {
                // Index 8 uses nine label ids found in no other set, so its mapping can change
                // without touching any other format. The order of rules still decides the standard
                // string when two of its labels could both match as suffixes.
                if (extension.EndsWith(ResourceStrings.GetString(30549))) { extension = ResourceStrings.GetString(28725); }
                else if (extension.EndsWith(ResourceStrings.GetString(30568))) { extension = ResourceStrings.GetString(8564); }
                else if (extension.EndsWith(ResourceStrings.GetString(30587))) { extension = ResourceStrings.GetString(28752); }
                else if (extension.EndsWith(ResourceStrings.GetString(30604))) { extension = ResourceStrings.GetString(28765); }
                else if (extension.EndsWith(ResourceStrings.GetString(31094))) { extension = ResourceStrings.GetString(28778); }
                else if (extension.EndsWith(ResourceStrings.GetString(30644))) { extension = ResourceStrings.GetString(25954); }
                else if (extension.EndsWith(ResourceStrings.GetString(30625))) { extension = ResourceStrings.GetString(26108); }
                else if (extension.EndsWith(ResourceStrings.GetString(31113))) { extension = ResourceStrings.GetString(26184); }
                else if (extension.EndsWith(ResourceStrings.GetString(31130))) { extension = ResourceStrings.GetString(26195); }

                // Mirrors the rewrite chain above for this index. The lower-casing means a caller
                // value with different letter case can still get a label here even when the
                // case-sensitive rewrite above missed it, provided it already ends with a standard
                // string.
                if (extension.ToLower().EndsWith(ResourceStrings.GetString(28725))) { result = ResourceStrings.GetString(30549); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(8564))) { result = ResourceStrings.GetString(30568); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28752))) { result = ResourceStrings.GetString(30587); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28765))) { result = ResourceStrings.GetString(30604); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(28778)) || extension.ToLower().EndsWith(ResourceStrings.GetString(28799))) { result = ResourceStrings.GetString(31094); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(25954))) { result = ResourceStrings.GetString(30644); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26108))) { result = ResourceStrings.GetString(30625); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26184))) { result = ResourceStrings.GetString(31113); }
                else if (extension.ToLower().EndsWith(ResourceStrings.GetString(26195))) { result = ResourceStrings.GetString(31130); }
            }

            // Returns the label chosen for the active format, or string.Empty. Extension has
            // already been changed by then whenever a first-pass rule matched, even if result is
            // empty.
            return result;
        }
	}
}
