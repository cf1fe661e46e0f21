/*
 * Builds a ZIP archive by hand, byte by byte, from every file and subfolder under DirPath, and
 * stores file contents without compression. A first pass writes each entry's local header with a
 * Zip64 extra field, followed by the raw bytes, and records in offsetList where that header began.
 * A second pass walks the entries that the first pass wrote, in the same order, and writes one
 * central directory record per entry, pairing it with the recorded offset. The archive ends with a
 * Zip64 end record, its locator, and a classic end record whose counts and sizes are all-ones, so
 * readers take the Zip64 values. All multi-byte numbers are written little-endian, least
 * significant byte first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// DirPath is the folder to pack and must not end in a path separator, because each entry
        /// name is made by cutting DirPath plus one character off the front. CopyPath is created or
        /// overwritten. Any exception outside the per-entry handlers ends the archive and is written
        /// to the log.
        /// </summary>
        private void CreateZipArchive(string DirPath, string CopyPath)
                {
                    try
                    {

                        // Holds the start position of each local header, in the order the entries
                        // were written. The central directory reads these back by index, and their
                        // number becomes the entry count in the Zip64 end record.
                        List<long> offsetList = new List<long>();
                        // The paths whose entries the first pass wrote whole, in order. The second
                        // pass describes these alone, so its records pair with offsetList.
                        List<string> entryPaths = new List<string>();
                        string strRelative = "";
                        // Files and folders at every depth, in one array. The first pass iterates
                        // it and the second its written entries, so the central records come out in
                        // the same order as the local headers.
                        string[] filePaths = Directory.GetFileSystemEntries(DirPath, "*", SearchOption.AllDirectories);
                        FileStream outZipStream = File.Create(CopyPath);
                        // First ten bytes of every local header: the local header signature, the
                        // version needed, the general-purpose flags with the UTF-8 name bit set,
                        // and compression method zero (stored).
                        byte[] localHeaderStart = new byte[] { 0x50, 0x4b, 0x03, 0x04, 0x2d, 0x00, 0x00, 0x08, 0x00, 0x00 };
                        foreach (var filePath in filePaths)
                        {
                            // When one entry fails, the rest of that entry is abandoned, what it
                            // wrote is taken back, and the loop moves on to the next path.
                            try
                            {
                                FileInfo file = new FileInfo(filePath);
                                string strAbsolute = "";

                                strAbsolute = filePath;

                                // Worked example: DirPath "C:\Export" and entry
                                // "C:\Export\Inbox\a.eml" give "Inbox\a.eml" after Remove(0, 10),
                                // then "Inbox/a.eml", because ZIP names use forward slashes.
                                strRelative = strAbsolute.Remove(0, DirPath.Length + 1);
                                strRelative = strRelative.Replace("\\", "/");

                                // Folder entries get a trailing slash, which is how ZIP readers
                                // tell a directory entry from an empty file.
                                if ((file.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                                {
                                    strRelative = strRelative + "/";
                                }


                                // Recorded before any byte of the header is written, so the value
                                // points at the signature. The central record for this entry
                                // stores it in its Zip64 extra field.
                                offsetList.Add(outZipStream.Position);
                                outZipStream.Write(localHeaderStart, 0, 10);
                                try
                                {
                                    // Four fixed bytes fill the modification time and date fields,
                                    // and every entry gets the same value.
                                    byte[] dosTimeDate = { 0x23, 0x3E, 0xA7, 0x4C };
                                    outZipStream.Write(dosTimeDate, 0, 4);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    throw;
                                }

                                string inData = "";
                                int lenData = 0;
                                try
                                {
                                    // The CRC comes from the whole file read into memory and is
                                    // written least significant byte first. lenData keeps the byte
                                    // count for the size fields below. Folders get a zero CRC and
                                    // keep lenData at 0.
                                    if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                                    {

                                        byte[] content = File.ReadAllBytes(filePath);
                                        UInt32 Crc = Crc32.Compute(content);
                                        byte[] crcBytes = new byte[4];
                                        crcBytes[3] = (byte)((Crc >> 24) & 255);
                                        crcBytes[2] = (byte)((Crc >> 16) & 255);
                                        crcBytes[1] = (byte)((Crc >> 8) & 255);
                                        crcBytes[0] = (byte)(Crc & 255);
                                        outZipStream.Write(crcBytes, 0, 4);

                                        lenData = content.Length;
                                        inData = System.Text.Encoding.UTF8.GetString(content);
                                    }
                                    else
                                    {
                                        byte[] zeroCrc = new byte[4];
                                        outZipStream.Write(zeroCrc, 0, 4);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw;
                                }

                                // Sets the compressed and uncompressed size fields to 0xFFFFFFFF
                                // each, which under Zip64 tells readers to take both sizes from
                                // the extra field written after the name.
                                byte[] sizeFields = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                                outZipStream.Write(sizeFields, 0, 8);

                                string strFileName = strRelative;
                                // The name length is the UTF-8 byte count, not the character
                                // count, written as two little-endian bytes. For "Inbox/a.eml"
                                // that is 11, giving 0x0B then 0x00.
                                short FilenameLength = (short)Encoding.UTF8.GetByteCount(strFileName);
                                outZipStream.WriteByte((byte)FilenameLength);
                                outZipStream.WriteByte((byte)(FilenameLength >> 8));

                                // Extra field length 20: the four-byte header of the Zip64 block
                                // plus its two eight-byte sizes.
                                byte[] extraFieldLength = { 0x14, 0x00 };
                                outZipStream.Write(extraFieldLength, 0, 2);

                                // The name bytes must be the same UTF-8 encoding that was counted
                                // above, or the length field would not match.
                                byte[] nameBytes = Encoding.UTF8.GetBytes(strFileName);
                                outZipStream.Write(nameBytes, 0, nameBytes.Length);

                                // Zip64 extra field header: tag 0x0001 and a payload length of 16
                                // bytes.
                                byte[] zip64ExtraHeader = { 0x01, 0x00, 0x10, 0x00 };
                                outZipStream.Write(zip64ExtraHeader, 0, 4);

                                // Each eight-byte size is the four low bytes of lenData followed
                                // by four zero bytes. The uncompressed size comes first, then the
                                // compressed size, and both are equal because the data is stored.
                                // A 1,000-byte file gives E8 03 00 00 00 00 00 00 twice.
                                byte[] lenD = new byte[4];
                                lenD[3] = (byte)(lenData >> 24);
                                lenD[2] = (byte)(lenData >> 16);
                                lenD[1] = (byte)(lenData >> 8);
                                lenD[0] = (byte)(lenData);
                                outZipStream.Write(lenD, 0, 4);

                                byte[] zeroBytes = new byte[4];
                                outZipStream.Write(zeroBytes, 0, 4);

                                outZipStream.Write(lenD, 0, 4);
                                outZipStream.Write(zeroBytes, 0, 4);

                                // The file bytes follow the header unchanged and are read from
                                // disk a second time. Folders have no data.
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                                {
                                    byte[] content = File.ReadAllBytes(filePath);
                                    outZipStream.Write(content, 0, content.Length);
                                }
                                entryPaths.Add(filePath);

                            }
                            catch
                            {
                                // An abandoned entry leaves neither bytes nor an offset behind.
                                if (offsetList.Count > entryPaths.Count)
                                {
                                    outZipStream.SetLength(offsetList[entryPaths.Count]);
                                    offsetList.RemoveAt(entryPaths.Count);
                                }
                            }
                        }
                        // Everything written after this point is the central directory, so this is
                        // its start offset for the end records.
                        long centralDirOffset = outZipStream.Position;

                        // Central record prefix: signature, version made by, version needed, the
                        // UTF-8 flag and the stored method. The time, date, CRC and size fields
                        // that follow repeat the local header's values.
                        byte[] centralHeaderStart = { 0x50, 0x4b, 0x01, 0x02, 0x2d, 0x00, 0x0A, 0x00, 0x00, 0x08, 0x00, 0x00 };
                        int count = 0;

                        foreach (string strFilePath in entryPaths)
                        {
                            long recordOffset = outZipStream.Position;
                            try
                            {
                                FileInfo file = new FileInfo(strFilePath);
                                string strAbsolute = "";
                                strAbsolute = strFilePath;
                                // Uses the same name derivation as the first pass, so each central
                                // record carries exactly the name of its local header.
                                strRelative = strAbsolute.Remove(0, DirPath.Length + 1);
                                strRelative = strRelative.Replace("\\", "/");
                                if ((file.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                                    strRelative = strRelative + "/";

                                outZipStream.Write(centralHeaderStart, 0, 12);
                                try
                                {
                                    byte[] dosTimeDate = { 0x23, 0x3E, 0xA7, 0x4C };
                                    outZipStream.Write(dosTimeDate, 0, 4);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    throw;
                                }

                                string inData = "";
                                int lenData = 0;
                                try
                                {
                                    // The CRC is computed again from a fresh read of the file
                                    // rather than kept from the first pass.
                                    if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                                    {
                                        byte[] content = File.ReadAllBytes(strFilePath);

                                        UInt32 Crc = Crc32.Compute(content);
                                        byte[] crcBytes = new byte[4];
                                        crcBytes[3] = (byte)((Crc >> 24) & 255);
                                        crcBytes[2] = (byte)((Crc >> 16) & 255);
                                        crcBytes[1] = (byte)((Crc >> 8) & 255);
                                        crcBytes[0] = (byte)(Crc & 255);
                                        outZipStream.Write(crcBytes, 0, 4);

                                        lenData = content.Length;
                                        inData = System.Text.Encoding.UTF8.GetString(content);
                                    }
                                    else
                                    {
                                        byte[] zeroCrc = new byte[4];
                                        outZipStream.Write(zeroCrc, 0, 4);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw;
                                }

                                byte[] sizeFields = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                                outZipStream.Write(sizeFields, 0, 8);

                                string strFileName = strRelative;
                                short FilenameLength = (short)Encoding.UTF8.GetByteCount(strFileName);
                                outZipStream.WriteByte((byte)FilenameLength);
                                outZipStream.WriteByte((byte)(FilenameLength >> 8));

                                // Extra field length 28: four header bytes plus three eight-byte
                                // values, which are the two sizes and the local header offset.
                                byte[] extraFieldLength = { 0x1C, 0x00 };
                                outZipStream.Write(extraFieldLength, 0, 2);

                                // Eight zero bytes cover the comment length, the disk number
                                // start, the internal attributes and the low half of the external
                                // attributes.
                                byte[] blankfl = new byte[8];
                                outZipStream.Write(blankfl, 0, 8);

                                // The first two bytes complete the external attributes. The four
                                // 0xFF bytes set the local header offset to 0xFFFFFFFF, so readers
                                // take the offset from the Zip64 extra field.
                                byte[] attributesAndOffset = { 0xED, 0x41, 0xFF, 0xFF, 0xFF, 0xFF };
                                outZipStream.Write(attributesAndOffset, 0, 6);

                                byte[] nameBytes = Encoding.UTF8.GetBytes(strFileName);
                                outZipStream.Write(nameBytes, 0, nameBytes.Length);

                                // Zip64 extra field header: tag 0x0001 with a payload of 24 bytes.
                                byte[] zip64ExtraHeader = { 0x01, 0x00, 0x18, 0x00 };
                                outZipStream.Write(zip64ExtraHeader, 0, 4);

                                byte[] lenD = new byte[4];
                                lenD[3] = (byte)(lenData >> 24);
                                lenD[2] = (byte)(lenData >> 16);
                                lenD[1] = (byte)(lenData >> 8);
                                lenD[0] = (byte)(lenData);
                                outZipStream.Write(lenD, 0, 4);

                                byte[] zeroBytes = new byte[4];
                                outZipStream.Write(zeroBytes, 0, 4);

                                outZipStream.Write(lenD, 0, 4);
                                outZipStream.Write(zeroBytes, 0, 4);

                                // Writes the local header offset of the entry at index count as
                                // eight little-endian bytes. An offset of 70,000 (0x11170) gives
                                // 70 11 01 00 00 00 00 00.
                                byte[] offsetBytes = new byte[8];

                                offsetBytes[7] = (byte)((offsetList[count] >> 56) & 0xFF);
                                offsetBytes[6] = (byte)((offsetList[count] >> 48) & 0xFF);
                                offsetBytes[5] = (byte)((offsetList[count] >> 40) & 0xFF);
                                offsetBytes[4] = (byte)((offsetList[count] >> 32) & 0xFF);
                                offsetBytes[3] = (byte)((offsetList[count] >> 24) & 0xFF);
                                offsetBytes[2] = (byte)((offsetList[count] >> 16) & 0xFF);
                                offsetBytes[1] = (byte)((offsetList[count] >> 8) & 0xFF);
                                offsetBytes[0] = (byte)((offsetList[count] >> 0) & 0xFF);
                                outZipStream.Write(offsetBytes, 0, 8);
                                // count selects the recorded offset for the next central record,
                                // so the nth record written here gets the nth offset from the
                                // first pass.
                                count++;
                            }
                            catch
                            {
                                // A record that can't be written whole is taken back with its
                                // entry's offset, so the next record still gets its own offset
                                // and the entry count matches the records.
                                outZipStream.SetLength(recordOffset);
                                offsetList.RemoveAt(count);
                            }
                        }
                        // Position after the last central record. It marks the end of the central
                        // directory and the start of the Zip64 end record, which the locator
                        // points to.
                        long zip64EndOffset = outZipStream.Position;

                        // Zip64 end of central directory record: signature, the eight-byte record
                        // size 44 (the bytes after the size field), version made by and version
                        // needed.
                        byte[] end64 = { 0x50, 0x4b, 0x06, 0x06, 0x2c, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x2d, 0x00, 0x0A, 0x00 };
                        try
                        {
                            outZipStream.Write(end64, 0, end64.Length);
                        }
                        catch { }
                        // Eight zero bytes give this disk's number and the number of the disk
                        // where the central directory starts, both 0 for a single-file archive.
                        byte[] blknull = new byte[8];
                        outZipStream.Write(blknull, 0, 8);

                        // The entry count is offsetList.Count, written as a four-byte value padded
                        // with four zeros into each of the two eight-byte count fields, entries on
                        // this disk and total entries.
                        byte[] FileTotal = new byte[4];
                        FileTotal[3] = (byte)((offsetList.Count >> 24) & 255);
                        FileTotal[2] = (byte)((offsetList.Count >> 16) & 255);
                        FileTotal[1] = (byte)((offsetList.Count >> 8) & 255);
                        FileTotal[0] = (byte)(offsetList.Count & 255);

                        outZipStream.Write(FileTotal, 0, 4);
                        outZipStream.Write(blknull, 0, 4);
                        outZipStream.Write(FileTotal, 0, 4);
                        outZipStream.Write(blknull, 0, 4);

                        // The central directory size is zip64EndOffset minus centralDirOffset. With the
                        // directory at 1,000 and its end at 1,250, this writes FA 00 00 00 00 00
                        // 00 00.
                        byte[] sizeCentDir = new byte[8];
                        sizeCentDir[7] = (byte)((zip64EndOffset - centralDirOffset >> 56) & 0xFF);
                        sizeCentDir[6] = (byte)((zip64EndOffset - centralDirOffset >> 48) & 0xFF);
                        sizeCentDir[5] = (byte)((zip64EndOffset - centralDirOffset >> 40) & 0xFF);
                        sizeCentDir[4] = (byte)((zip64EndOffset - centralDirOffset >> 32) & 0xFF);
                        sizeCentDir[3] = (byte)((zip64EndOffset - centralDirOffset >> 24) & 0xFF);
                        sizeCentDir[2] = (byte)((zip64EndOffset - centralDirOffset >> 16) & 0xFF);
                        sizeCentDir[1] = (byte)((zip64EndOffset - centralDirOffset >> 8) & 0xFF);
                        sizeCentDir[0] = (byte)((zip64EndOffset - centralDirOffset >> 0) & 0xFF);
                        outZipStream.Write(sizeCentDir, 0, 8); // Size of Central Directory: 8bytes

                        // Eight-byte offset where the central directory starts, matching the value
                        // captured before the second pass.
                        byte[] CenterOff = new byte[8];
                        CenterOff[7] = (byte)((centralDirOffset >> 56) & 0xFF);
                        CenterOff[6] = (byte)((centralDirOffset >> 48) & 0xFF);
                        CenterOff[5] = (byte)((centralDirOffset >> 40) & 0xFF);
                        CenterOff[4] = (byte)((centralDirOffset >> 32) & 0xFF);
                        CenterOff[3] = (byte)((centralDirOffset >> 24) & 0xFF);
                        CenterOff[2] = (byte)((centralDirOffset >> 16) & 0xFF);
                        CenterOff[1] = (byte)((centralDirOffset >> 8) & 0xFF);
                        CenterOff[0] = (byte)((centralDirOffset >> 0) & 0xFF);
                        outZipStream.Write(CenterOff, 0, 8);

                        // Zip64 end locator: signature, the four-byte number of the disk holding
                        // the Zip64 end record (0), that record's eight-byte offset, and a total
                        // disk count of 1.
                        byte[] sig64 = { 0x50, 0x4b, 0x06, 0x07 };
                        try
                        {
                            outZipStream.Write(sig64, 0, sig64.Length);
                        }
                        catch { }

                        outZipStream.Write(blknull, 0, 4);
                        // CenterOff is reused here to hold zip64EndOffset, the start of the Zip64 end
                        // record.
                        CenterOff[7] = (byte)((zip64EndOffset >> 56) & 0xFF);
                        CenterOff[6] = (byte)((zip64EndOffset >> 48) & 0xFF);
                        CenterOff[5] = (byte)((zip64EndOffset >> 40) & 0xFF);
                        CenterOff[4] = (byte)((zip64EndOffset >> 32) & 0xFF);
                        CenterOff[3] = (byte)((zip64EndOffset >> 24) & 0xFF);
                        CenterOff[2] = (byte)((zip64EndOffset >> 16) & 0xFF);
                        CenterOff[1] = (byte)((zip64EndOffset >> 8) & 0xFF);
                        CenterOff[0] = (byte)((zip64EndOffset >> 0) & 0xFF);

                        outZipStream.Write(CenterOff, 0, 8);//start of zip64
                        outZipStream.WriteByte(0x01);
                        outZipStream.Write(blknull, 0, 3);

                        // Classic end of central directory record. Disk numbers, counts, central
                        // directory size and offset are all set to their all-ones values, which
                        // tells readers to use the Zip64 record. The last two zero bytes are an
                        // empty archive comment length.
                        byte[] sigZ = { 0x50, 0x4b, 0x05, 0x06 };
                        try
                        {
                            outZipStream.Write(sigZ, 0, sigZ.Length);
                        }
                        catch { }
                        byte[] endRecordFields = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, };
                        try
                        {
                            outZipStream.Write(endRecordFields, 0, endRecordFields.Length);
                        }
                        catch { }

                        // Closing flushes the buffered bytes to CopyPath. This line is reached
                        // only when nothing above escaped to the outer catch.
                        outZipStream.Close();
                    }
                    catch (Exception ex)
                    {
                        AppendLogLine(CopyPath + ": " + ex.Message);
                    }
                }
    }
}
