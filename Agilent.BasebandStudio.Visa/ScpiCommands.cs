using System;
using System.Collections.Generic;
using System.Collections;

namespace Agilent.BasebandStudio.Visa
{
    // this class is used to build a list of commands to send
    public class ScpiCommand
    {
        /// <summary>
        /// One queued instrument command, either a plain text line or a text header followed by an
        /// IEEE-488.2 binary block.
        /// </summary>
        private string                  m_cmd;          // simple command
        private byte[]                  m_binBlock;     // block data [after the #XX[length]
        private Type                    m_type;         // type
        public enum Type
        {
            STD_CMD = 0,            // simple standardized command of the form CMD <value>,<value>...
            IEEE_Block = 1          // binary block send command of the form CMD <value>,<value>.... followed by the inmediately following IEEE-488.2 block (#XX[length](data(NULL))
        }

        public ScpiCommand(string cmd)  // simple command
        {
            m_cmd = cmd;
            m_type = Type.STD_CMD;
        }

        ~ScpiCommand()
        {
            DiposeMe();
        }

        /// <summary>
        /// Drops the references so a large block can be collected even while the command object is
        /// still held.
        /// </summary>
        internal void DiposeMe()
        {
            m_cmd = null;
            m_binBlock = null;
        }

        public ScpiCommand(string cmd, byte[] block)    // command followed by a binary data
        {
            m_cmd = cmd;
            m_binBlock = block;
            m_type = Type.IEEE_Block;
        }

        public string cmd{get {return m_cmd;} }

        public byte[] block {get {return m_binBlock;} }

        public Type cmdType {get {return m_type;} }

        /// <summary>
        /// Returns false for a null connection or an unknown type. Otherwise it returns whatever
        /// the connection reports.
        /// </summary>
        public bool Send(InstrumentConnection nav)      // given an instrument nav object, send the appropiate command
        {       // returns true on success
            if (nav == null)
                return false;
            bool retVal = false;
            switch (cmdType)
            {
                case Type.STD_CMD:      // simple command
                    retVal = nav.SendCmdsToESG(cmd);
                break;
                case Type.IEEE_Block:   // command followed by a binary data
                    retVal = nav.SendIEEEblock(cmd, block);
                break;
                default:
                break;
            }
            return retVal;
        }
        
        public string SendQuery(InstrumentConnection nav) // returns the result of sending the command specify in the ScpiCommand object and returns
                                                          // the response from the instrument
        {
            if (nav == null)
                return "";
            
            return nav.SendQueryCmdToESG(cmd);
        }
    }

    /// <summary>
    /// An ordered list of commands to send to one instrument in sequence.
    /// </summary>
    public class ScpiCommands
    {
        protected ArrayList m_list;         // a list of ScpiCommand objects
        protected IEnumerator m_enumerator; // an object to iterate the list

        public ScpiCommands()               // constructor
        {
            m_list = new ArrayList();
            m_list.Clear();
        }

        public void DisposeMe()
        {
            if (m_list != null)
                foreach (ScpiCommand i in m_list)
                {
                    i.DiposeMe();
                }
        }

        public void Add(string cmd)     // add to the to-do list a simple command
        {
            m_list.Add(new ScpiCommand(cmd));
        }

        public void Add(string cmd, byte[] block)       // add to the to-do list a block command
        {
            m_list.Add(new ScpiCommand(cmd, block));
        }

        public void Add(ScpiCommand scpiCmd)            // add one ScpiCommand to the to-do list
        {
            m_list.Add(scpiCmd);
        }

        public void Add(ScpiCommands cmds)              // add all the elements in the to-do list to the current to-do list
        {
            // Copies references, so both lists share the same command objects. Disposing one list
            // empties the commands in the other.
            m_list.AddRange(cmds.m_list);
        }

        public void Clear()             // clear the list
        {
            m_list.Clear();
        }

        /// <summary>
        /// The operators change the left list in place and return it. They do not build a new list.
        /// </summary>
        public static ScpiCommands operator + (ScpiCommands A, string B) // append to-do command
        {
            A.Add(B);
            return A;
        }

        public static ScpiCommands operator + (ScpiCommands A, ScpiCommand B) // append to-do command
        {
            A.Add(B);
            return A;
        }

        public static ScpiCommands operator + (ScpiCommands A, ScpiCommands B) // appends to current list all elements of another list
        {
            A.Add(B);
            return A;
        }

        public int prepareToSend()      // call this function to reset internal reference into the list, before Send() function
        {
            m_enumerator = m_list.GetEnumerator();
            return m_list.Count;
        }

        public IEnumerator GetEnumerator()      // return the IEmnumerator for the internal list
        {
            return m_list.GetEnumerator();
        }
        
        public ScpiCommand this[int index]
        {
            get {return (ScpiCommand)m_list[index];}
        }

        public int Length
        {
            get {return m_list.Count; }
        }

        //
        // send all the element in the list, using an instrument nav object
        //
        public bool Send(InstrumentConnection nav)      // given an instrument nav object, send the appropiate command
        {       // enumerates all the commands in the list
            // Commands are sent in the order they were added. The first failure stops the run, and
            // commands already sent are not undone.
            foreach (ScpiCommand i in this)
            {
                if (!i.Send(nav))       // abort on first failure
                    return false;      
            }
            return true;
        }
    }
}
