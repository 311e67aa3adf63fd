/*
 * Holds one constant flag, IsOwn, which is always true.
 */
using System;

namespace ompTalralinWrapper
{
    public class GenericSupport
    {
        public GenericSupport()
        {

        }       

        /// <summary>
        /// OmpSrvcCtrlWrapper uses this flag to choose its settings folder and copies it into
        /// LogManage.IsOwn.
        /// </summary>
        public const Boolean IsOwn = true;
    }
}
