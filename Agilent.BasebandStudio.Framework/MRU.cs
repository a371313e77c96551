using System;
using System.Collections;
using System.IO;
using Microsoft.Win32 ;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Most recently used file list, kept in a registry subkey of the current user.
	/// * If File name too long to display, it gets inserted with "..."
	/// * If File path is current directory, name of the file w/o the path is displayed.
	/// Description of MRU Interface
	/// -> The arrangement of items in the MRU is always contiguous.  Because of this,
	/// it doesn't care about the naming of valueNames - that is, if you're looking at the items
	/// in regedit, they're always going to be named File0 as the first one, and sequentially upward 
	/// no matter what else you add to the MRU or remove from the MRU.
	/// -> Interfaces are:  Constructor(subKey)
	///					  public void Add(path)
	///					  public void Remove(path)
	///					  public int Length
	///					  public string this[int i]
	///					  private RefreshRegistry(paths)
	///					  public static string FormatPath(path)						
	/// </summary>
	public class MRU
	{
		/// <summary>
		/// Add trims the list to this many entries, newest first, and the registry holds the same
		/// entries.
		/// </summary>
		public const int maxSize = 4;
		private string registryKey;
		private ArrayList mru = new ArrayList();
		public MRU(string subKey)
		{
			registryKey = subKey;
			// CreateSubKey opens the key or creates it, so a first run starts with an empty list.
			// Values load in the order GetValueNames returns them, which RefreshRegistry writes as
			// File0 upward.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKey);
			string [] nameData = rk.GetValueNames();

			for(int i=0; i < rk.ValueCount; i++)
			{
				
				mru.Insert(i, rk.GetValue(nameData[i]));
			}
		}

		//-------------------------------------------------------
		// Indexer
		//
		//   YourMru[int index]
		//
		//-------------------------------------------------------
		public string this[int i]
		{
			get
			{
				return mru[i].ToString();
			}
		} // end indexer

		//-------------------------------------------------------
		// Add
		//
		//   YourMru.Add(path)
		//
		//-------------------------------------------------------
		public void Add(string path)
		{
			// Entries are compared as full paths, so relative and absolute spellings of one file
			// match. The string comparison is case-sensitive, so paths differing only in case
			// count as two entries.
			int location = mru.IndexOf(Path.GetFullPath(path));

			// The file is already the newest entry, so the registry is not rewritten.
			if(location==0)
			{
				return;
			}
			else if(location!=-1)
			{
				mru.RemoveAt(location);
			}
			mru.Insert(0, Path.GetFullPath(path));
			// Example: with 4 entries, adding a fifth path drops the entry that ends up at index
			// 4.
			if(mru.Count > maxSize)
			{
				mru.RemoveRange(maxSize, mru.Count - maxSize);
			}
			RefreshRegistry(mru);
			
		} // Add
		
		//-------------------------------------------------------
		// Remove
		//
		//   YourMru.Remove(path)
		//
		//-------------------------------------------------------
		public void Remove(string path)
		{
			// find the index of the deleted item
			int index = mru.IndexOf(Path.GetFullPath(path));
			// A path that is not listed leaves both the list and the registry untouched.
			if(index == -1)
			{
				return;
			}
			// remove that item
			mru.RemoveAt(index);
			// reset the entire registry subkey
			RefreshRegistry(mru);
			
			
		} // end Remove
		

		//-------------------------------------------------------
		// RefreshRegistry
		//
		//-------------------------------------------------------
		private void RefreshRegistry(ArrayList paths)
		{
			// Deleting and recreating the subkey keeps the value names contiguous from File0, with
			// no leftovers from a longer earlier list. false means no exception is thrown if the
			// key is absent.
			Registry.CurrentUser.DeleteSubKey(registryKey, false);
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKey);
			
			for(int i=0; i < paths.Count; i++)
			{
				rk.SetValue("File"+i, paths[i]);
			}			
		} // end RefreshRegistry
		

		//-------------------------------------------------------
		// Length property.
		//
		//
		//-------------------------------------------------------
		public int Length
		{
			get
			{
				return mru.Count;
			}
		} // end Length property
		

		//-------------------------------------------------------
		// FormatPath
		//
		//-------------------------------------------------------
		public static string FormatPath(string path)
		{
			// The directory part is everything before the last backslash. Example: "C:\Data\a.wfm"
			// gives file name "a.wfm" (5 characters) and directory "C:\Data".
			int lastBackSlashIndex = path.LastIndexOf("\\");
			string fileName = path.Substring(lastBackSlashIndex + 1);
			int sizeOfFilePerBackSlashEtc = (fileName.Length + 1);
			int pathLengthSansFile = path.Length - sizeOfFilePerBackSlashEtc;
			string sansPath = path.Substring(0, pathLengthSansFile);
			string currentDirec = Directory.GetCurrentDirectory();
			string sansPathFormatted;
			int lookAtHere;


			// The exact, case-sensitive match with the current directory shows the file name
			// alone, cut to 37 characters plus "..." when longer than 40.
			if(sansPath == currentDirec)
			{
				sansPathFormatted = path.Substring(lastBackSlashIndex + 1);
				if(sansPathFormatted.Length > 40)
				{
					lookAtHere = 37;
					sansPathFormatted = sansPathFormatted.Remove(lookAtHere, (sansPathFormatted.Length - lookAtHere));
					sansPathFormatted +=  "...";
				}
				return sansPathFormatted;
			}

			// Paths of 40 characters or fewer are shown unchanged.
			if(path.Length <= 40)
			{
				return path;
			}
			else
			{			// Turn off handling of short, but long names
				bool handleLongLongNames = false;
				/*
				 * 1.  Break up the file path into pieces:
				 *		a) First Directory
				 *		b) File name
				 *		c) Middle directories
				 *		****** NOTE VERY CAREFULLY:
				 *		****** In the UNC name, the first element is actually Null,
				 *		****** the second is a Null and the third actually starts
				 *		****** the \\HOST-COMPUTER-NAME portion
				 */

				string[] stringArr = path.Split('\\');
				ArrayList stringAryLst = new ArrayList(stringArr);
				
				// Example: "\\host\share\f" splits into "", "", "host", "share", "f". After the
				// two empty pieces are replaced by "\", firstDirec is "\", so the rebuilt path
				// again starts with "\\host".
				if((stringArr[0] == ""))	// UNC occurred
				{
					stringAryLst.RemoveAt(1);	// remove second element (Null)
					stringAryLst.RemoveAt(0);	// remove the first element (also Null but didn't count as one)
					stringAryLst.Insert(0, "\\");	// insert a "\" in there for uniformity of handling
				}


				string firstDirec = stringAryLst[0].ToString();
				string fileNameToEnd = stringAryLst[stringAryLst.Count - 1].ToString();

				stringAryLst.RemoveAt(0);
				stringAryLst.RemoveAt(stringAryLst.Count - 1);

				/**	2.  Display file name if it alone is almost too long	**/
				// (we'll plan to display part of it, but leave towards the end so that it's not the full thing)
				// Calculate the portion of the string to be displayed first
				// 6 spaces (of 40) are used and 2 because of the two backslashes we're going to have
				// to add in there.

				int headRoom = 40 - firstDirec.Length - 1;
				// headRoom is what is left of 40 after the first directory and one backslash, less
				// 4 more when middle directories exist. Example: with "C:" it is 37, or 33 with
				// middle directories.
				if(stringAryLst.Count > 0)
				{
					headRoom -= 4;
				}

				// An overlong file name is cut and given "...", and all middle directories
				// collapse into one "...". Setting handleLongLongNames skips the middle trimming
				// below. Example: "C:" with middle directories keeps 31 characters of the name.
				if(fileNameToEnd.Length > headRoom)
				{
					if(stringAryLst.Count > 0)
					{
						lookAtHere = headRoom - 2;	 // 2 for the backslashes that have to be put in
					}
					else
					{
						lookAtHere = headRoom - 3;   // 3 for the backslashe that have to be put in
					}
					fileNameToEnd = fileNameToEnd.Remove(lookAtHere, (fileNameToEnd.Length - lookAtHere));
					fileNameToEnd +=  "...";   // 15 plus 3 periods smaller
					if(stringAryLst.Count > 0)
					{
						path = firstDirec + @"\...\" + fileNameToEnd;
					}
					else
					{
						path = firstDirec + @"\" + fileNameToEnd;
					}
					handleLongLongNames = true;
				}
					

				// compute the headroom for middle directories
				// we take the entire length: subtract the six (2 backslashes and three characters)
				// and subtract the length of the first directory & the file name (length of the file
				// name may be altered if too long)
				// and you get your first length of the middle,
				//
				// since it's 4 characters smaller than the first, we assume we will drop out at least 1 always
				// and you have headRoom

				int headRoomMid = 40 - (firstDirec.Length + fileNameToEnd.Length + 5);

								
				/**	This tells me the length of 'middle' that I found.	**/
				// it includes dots and odd numbers so it's actually not accurate
				
				/**		Limit the number of files, dropping out the longest		**/
				/**		whether it is the largest from the first, or from the back of the set.	**/
				/**	   (It always drops the ones in the middle			**/

				int middleLength = 0;
				// middleLength counts each middle directory plus its backslash, plus one. Example:
				// "Users" and "me" give 6 + 3 + 1 = 10. amtImOver is how far that exceeds
				// headRoomMid; with "C:" and "a.wfm", headRoomMid is 40 - 12 = 28.
				for(int i = 0; i< stringAryLst.Count; i++)
				{
					middleLength = middleLength + ((string)stringAryLst[i]).Length + 1;
				}
				middleLength = middleLength+ 1;


				// so all i need is the amt I'm over...
				//
				int amtImOver = middleLength - headRoomMid;
				int indexAt = -1;    
				// 500 is larger than any directory name, so the first name long enough to cover
				// the excess always replaces it.
				int fileLength = 500; // top of the words that we drop out
				// The first removal picks the shortest middle directory whose length alone covers
				// the excess. When none does, it picks the longest, taking the later one on ties.
				if(stringAryLst.Count > 0 && (handleLongLongNames == false))
				{
					for(int i=0; i<stringAryLst.Count; i++)
					{
						// check that if we have fileLength = 2, and something below is of length 2 again,
						// don't do anything, because true there are two of the same "file drop" size
						// but you don't want the 2nd one to get into the if statement below and
						// be able to drop out
						// if it's not equal, just keep going down the list - don't do anything
						// either way
						if(((string)stringAryLst[i]).Length >= amtImOver)
						{
							// take it if the index hasn't been set yet, or if it is shorter
							if((indexAt == -1) || (((string)stringAryLst[i]).Length < fileLength))
							{
								indexAt = i;
								fileLength = ((string)stringAryLst[i]).Length;
							}

						}
					}
					if(indexAt == -1)
					{
						fileLength = 0;

						for(int i=0;i<stringAryLst.Count; i++)
						{	// check that this one is greater than the longest one found
							// in the first run-through
							if(((string)stringAryLst[i]).Length >= fileLength)
							{
								indexAt = i;
								fileLength = ((string)stringAryLst[i]).Length;
							}
						}
					
					}	
					// Each removal credits the name's length plus 2 against the excess.
					amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
					stringAryLst.RemoveAt(indexAt);
					if(amtImOver <= 0)
					{
						handleLongLongNames = true;
					}

					// Further removals take the directory at indexAt or just before it, so the
					// removed directories stay adjacent and one "..." can mark the whole gap.
					while((stringAryLst.Count > 0) && (handleLongLongNames == false))
					{
						if(indexAt >= stringAryLst.Count)
						{
							indexAt--;
							amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
							stringAryLst.RemoveAt(indexAt);
							if(amtImOver <= 0)
								handleLongLongNames = true;
						}
						else if(indexAt == 0)
						{
							amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
							stringAryLst.RemoveAt(indexAt);
							if(amtImOver <= 0)
								handleLongLongNames = true;
						}
						else if((((string)stringAryLst[indexAt - 1]).Length >= amtImOver) &&
							(((string)stringAryLst[indexAt]).Length < amtImOver))
						{
							// this one is sitting right on pay-dirt,
							// take off the en deux
							indexAt--;
							amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
							stringAryLst.RemoveAt(indexAt);
							handleLongLongNames = true;  // terminate the while loop after de dos
						}
						else if((((string)stringAryLst[indexAt-1]).Length >= amtImOver) &&
								(((string)stringAryLst[indexAt]).Length >= amtImOver))
						{
							if(((string)stringAryLst[indexAt-1]).Length - amtImOver			// one before
								< ((string)stringAryLst[indexAt]).Length - amtImOver)		// __this__ one
							{
								indexAt--;
								amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
								stringAryLst.RemoveAt(indexAt);
								handleLongLongNames = true;
							}
							else
							{
								// if you get down to this one and the element at -1 has the same
								// amount too
								amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
								stringAryLst.RemoveAt(indexAt);
								handleLongLongNames = true;
							}
						}
						else if((((string)stringAryLst[indexAt-1]).Length < amtImOver) &&
								(((string)stringAryLst[indexAt]).Length >= amtImOver))  // tested 5/2/03
						{
							// take off the middle one
							amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
							stringAryLst.RemoveAt(indexAt);
							handleLongLongNames = true;
						}
						else if((((string)stringAryLst[indexAt-1]).Length < amtImOver) &&
								(((string)stringAryLst[indexAt]).Length < amtImOver))
						{
							if(((string)stringAryLst[indexAt-1]).Length > ((string)stringAryLst[indexAt]).Length)
							{
								indexAt--;
								amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
								stringAryLst.RemoveAt(indexAt);
							}
							else
							{
								amtImOver = amtImOver - ((string)stringAryLst[indexAt]).Length - 2;
								stringAryLst.RemoveAt(indexAt);
								// there's no reason to adjust the index passed in the event
								// that the amountImOver has actually been gone under.
							}
						}
					}  // end while loop, pass in the indexAt if it's determined

					// so once it is determined that the middle directories are
					// okay...
				
					stringAryLst.Insert(indexAt, "...");
					// With "..." inserted where the removed directories were, the path is rebuilt
					// with a backslash after each piece.
					path = firstDirec + @"\";

					for(int i=0; i< stringAryLst.Count; i++)
					{
						path = path + (string)stringAryLst[i] + @"\";
					}

					path += fileNameToEnd;
				}
			}
			// When the file name was shortened, path was already built above, and the middle
			// trimming was skipped.
			return path;
										
		}
	} // end MRU class
} // end namespace
