using System;
using System.Windows.Forms;

namespace _350Client
{
}
