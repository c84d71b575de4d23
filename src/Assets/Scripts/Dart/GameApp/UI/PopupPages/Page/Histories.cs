/*
 * Serializable holder for a list of History entries, starting empty.
 */
using System;
using System.Collections.Generic;

namespace Dart.GameApp
{
    // 최근 기록들(PlayerInfo 가 저장)
    [Serializable]
    public class Histories
    {
        public List<History> mHistories = new List<History>();
    }
}
