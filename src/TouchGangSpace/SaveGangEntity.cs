/*
 * Buffer of gang entities that an observer keeps. get_touch_gang appends them to t_gang from
 * start_gang_pos and returns the next free index.
 */
namespace TouchGangSpace {
    abstract class SaveGangEntity {
        public GameEntity[] g_gang = new GameEntity[20];
        public int g_gang_cnt = 0;
        public int get_touch_gang(GameEntity[] t_gang, int start_gang_pos) {
            for(int i = 0; i < g_gang_cnt; i++) {
                t_gang[start_gang_pos ++] = g_gang[i];
            }
            return start_gang_pos;
        }
    }
}
