// Stand-in for the host's single line diagram (MIMIC) decoder. Not the decoder.
using System;
using System.Collections;
using System.IO;

namespace MIMIC
{
    public enum Direction { UP, DOWN, LEFT, RIGHT }

    public class MIMICDecoder
    {
        public void SetData(Stream data)
        {
            throw new NotImplementedException();
        }

        public void AddObject(ushort id, byte type, Hashtable attributes, ushort x, ushort y, ArrayList connectivityNodes)
        {
            throw new NotImplementedException();
        }

        public void AddBusbar(string name, ArrayList connectivityNodes)
        {
            throw new NotImplementedException();
        }

        public void SetTriangleSymbol(ushort x, ushort y, string connectivityNode, Direction direction)
        {
            throw new NotImplementedException();
        }

        public void SetGroundSymbols(ushort x, ushort y, string connectivityNode, Direction direction)
        {
            throw new NotImplementedException();
        }
    }
}
