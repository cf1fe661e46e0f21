/*
 * Stand-in for NReco.PdfGenerator (not served here). The wizard only names the namespace in
 * `using NReco.PdfGenerator;` lines and calls none of its types, so this project holds no code.
 */
