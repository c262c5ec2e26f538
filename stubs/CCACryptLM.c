/* 代替(スタブ): 暗号ライブラリ CCACryptLM.dll の代わり (libCCACryptLM.so)。
   AES-128-ECB、PKCS7パディングで libcrypto により暗号化する。 */
#include <string.h>
#include <openssl/evp.h>

static unsigned char g_key[16];

/* 暗号キー(16バイト)を保持する */
void setKey(const unsigned char *key)
{
    memcpy(g_key, key, sizeof(g_key));
}

/* 暗号化後のバッファサイズ(パディング込み)を返す */
int getEncryptionBufferSize(int inSize)
{
    return (inSize / 16 + 1) * 16;
}

/* 暗号化し、書き込んだバイト数を返す(失敗時は-1) */
int getEncryption(const unsigned char *inData, int inSize, unsigned char *outData)
{
    int len = 0, total = -1;
    EVP_CIPHER_CTX *ctx = EVP_CIPHER_CTX_new();
    if (ctx != NULL
        && EVP_EncryptInit_ex(ctx, EVP_aes_128_ecb(), NULL, g_key, NULL)
        && EVP_EncryptUpdate(ctx, outData, &len, inData, inSize))
    {
        total = len;
        if (EVP_EncryptFinal_ex(ctx, outData + total, &len))
            total += len;
        else
            total = -1;
    }
    EVP_CIPHER_CTX_free(ctx);
    return total;
}
