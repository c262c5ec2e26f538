/* 代替(スタブ): shell32.dll の IsUserAnAdmin の代わり (libshell32.so)。
   実効ユーザーが root のとき管理者とみなす。 */
#include <unistd.h>

int IsUserAnAdmin(void)
{
    return geteuid() == 0;
}
