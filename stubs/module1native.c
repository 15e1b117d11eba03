/*
 * Stand-in for the module's native side (the C++ runtime and support libraries that its imports
 * name). It is not that code: it implements only the natives that src/Module1.cs calls, on Linux,
 * and the project's build compiles it to libmodule1native.so beside the assembly.
 *
 * Module1 keeps every pointer in a 32-bit word, so new hands out memory below 2 GiB.
 *
 * Layouts this stand-in defines (byte offsets, 32-bit words):
 * - A ref-counted object (CamRefCnt) and a weak-ref block (CamWRefData): word 0 is the count.
 *   The decrement that brings it to zero deletes the object.
 * - A string (std.basic_string), 24 bytes: word 20 is the capacity and word 16 the length. With a
 *   capacity below 16 the text lies inline at offset 0; otherwise word 0 points to it.
 * - An exception (std.exception): word 4 is the message text, word 8 non-zero when the exception
 *   owns that text.
 * - A CamException: word 4 is a message text that it owns, or 0.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/random.h>

#define LOW_LIMIT 0x80000000u
#define CHUNK_SIZE ((size_t)64 << 20)
#define LOCK_KINDS 8

/* Every block starts with this header; freed blocks are kept on one list, first fit. */
typedef struct block {
	size_t size;
	struct block *next;
} block;

static pthread_mutex_t heap_lock = PTHREAD_MUTEX_INITIALIZER;
static char *chunk_next, *chunk_end;
static block *free_blocks;

static void *map_low(size_t size)
{
	void *p = MAP_FAILED;
#ifdef MAP_32BIT
	p = mmap(NULL, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_32BIT, -1, 0);
	if (p != MAP_FAILED && (uintptr_t)p + size <= LOW_LIMIT)
		return p;
#else
	for (uintptr_t hint = 0x10000000u; hint + size <= LOW_LIMIT; hint += size) {
		p = mmap((void *)hint, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, -1, 0);
		if (p != MAP_FAILED && (uintptr_t)p + size <= LOW_LIMIT)
			return p;
		if (p != MAP_FAILED)
			munmap(p, size);
	}
#endif
	return NULL;
}

void *new(uint32_t size)
{
	size_t need = ((size_t)size + 15) & ~(size_t)15;
	block *b = NULL, **link;
	if (need == 0)
		need = 16;
	pthread_mutex_lock(&heap_lock);
	for (link = &free_blocks; *link; link = &(*link)->next) {
		if ((*link)->size >= need) {
			b = *link;
			*link = b->next;
			break;
		}
	}
	if (!b) {
		if ((size_t)(chunk_end - chunk_next) < sizeof(block) + need) {
			size_t size_mapped = sizeof(block) + need > CHUNK_SIZE ? sizeof(block) + need : CHUNK_SIZE;
			char *chunk = map_low(size_mapped);
			if (chunk) {
				chunk_next = chunk;
				chunk_end = chunk + size_mapped;
			}
		}
		if ((size_t)(chunk_end - chunk_next) >= sizeof(block) + need) {
			b = (block *)chunk_next;
			b->size = need;
			chunk_next += sizeof(block) + need;
		}
	}
	pthread_mutex_unlock(&heap_lock);
	return b ? b + 1 : NULL;
}

void delete(void *ptr)
{
	block *b;
	if (!ptr)
		return;
	b = (block *)ptr - 1;
	pthread_mutex_lock(&heap_lock);
	b->next = free_blocks;
	free_blocks = b;
	pthread_mutex_unlock(&heap_lock);
}

int memmove_s(void *dest, uint32_t dest_size, const void *source, uint32_t count)
{
	if (count == 0)
		return 0;
	if (!dest || !source)
		return EINVAL;
	if (dest_size < count)
		return ERANGE;
	memmove(dest, source, count);
	return 0;
}

void RefCntIncrement(int32_t *self)
{
	__atomic_add_fetch(self, 1, __ATOMIC_SEQ_CST);
}

void RefCntDecrement(int32_t *self)
{
	if (__atomic_sub_fetch(self, 1, __ATOMIC_SEQ_CST) == 0)
		delete(self);
}

void WeakRefIncrement(int32_t *self)
{
	RefCntIncrement(self);
}

void WeakRefDecrement(int32_t *self)
{
	RefCntDecrement(self);
}

int64_t __TBB_machine_load8(const int64_t *location)
{
	return __atomic_load_n(location, __ATOMIC_SEQ_CST);
}

void __TBB_machine_store8(int64_t *location, int64_t value)
{
	__atomic_store_n(location, value, __ATOMIC_SEQ_CST);
}

char *StdStringCStr(uint32_t *self)
{
	return self[5] < 16 ? (char *)self : (char *)(uintptr_t)self[0];
}

void DestroyException(uint32_t *self)
{
	if (self[2])
		delete((void *)(uintptr_t)self[1]);
	self[1] = 0;
	self[2] = 0;
}

void DestroyCamException(uint32_t *self)
{
	delete((void *)(uintptr_t)self[1]);
	self[1] = 0;
}

static pthread_mutex_t lockit[LOCK_KINDS] = { [0 ... LOCK_KINDS - 1] = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP };

void LockitEnter(int kind)
{
	if ((unsigned)kind < LOCK_KINDS)
		pthread_mutex_lock(&lockit[kind]);
}

void LockitLeave(int kind)
{
	if ((unsigned)kind < LOCK_KINDS)
		pthread_mutex_unlock(&lockit[kind]);
}

static uintptr_t pointer_secret;

__attribute__((constructor)) static void init_pointer_secret(void)
{
	if (getrandom(&pointer_secret, sizeof pointer_secret, 0) != sizeof pointer_secret)
		pointer_secret = (uintptr_t)&pointer_secret;
}

void *_encode_pointer(void *ptr)
{
	return (void *)((uintptr_t)ptr ^ pointer_secret);
}

void *_decode_pointer(void *ptr)
{
	return (void *)((uintptr_t)ptr ^ pointer_secret);
}

void _cexit(void)
{
	fflush(NULL);
}
